using System.Collections.Generic;
using System.Xml.Serialization;

//collection of localised texts
public class TextItems
{
	private int mVersion;

	private List<TextItem> mTextItems= new List<TextItem>();

	public int Version
	{
		get { return mVersion; }
		set { mVersion = value; }
	}

	public List<TextItem> Items
	{
		get { return mTextItems; }
		set { mTextItems = value; }
	}

    //pre: text id (case sensitive)
    //returns the text item for a text id or null if it doesn't exist
    public TextItem GetTextItem(string textId)
    {
        // The map is rebuilt on every call, and Dictionary.Add throws if two items share an Id.
        Dictionary<string, TextItem> textItems = new Dictionary<string, TextItem>();

        foreach (TextItem ti in Items)
        {
            textItems.Add(ti.Id, ti);
        }

        if (textItems.ContainsKey(textId))
        {
            return textItems[textId];
        }

        return null;
    }
}
