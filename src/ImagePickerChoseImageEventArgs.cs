using System;

/// <summary>
/// The path of the image file that the photo or album picker produced.
/// </summary>
public class ImagePickerChoseImageEventArgs : EventArgs
{
    private string mPath;

    public ImagePickerChoseImageEventArgs(string path)
    {
        mPath = path;
    }

    public string Path
    {
        get { return mPath; }
    }
}
