using UnityEngine;

public class CalletorPath
{
    public CalletorPath()
    {

    }

    /// <summary>
    /// Joins with a forward slash, so "Assets" and "Resources" give "Assets/Resources".
    /// </summary>
    public static string Combine(string dirpath, string filepath)
    {
        return dirpath + '/' + filepath;
    }


}
