/// <summary>
/// Records pairing a help point id with the text id to show. HelpManager loads a list of these from
/// a text asset and indexes them by HelpPointId.
/// </summary>
public class HelpPointSaveData
{
	public string DefaultTextId;
	public string HelpPointId;

	public HelpPointSaveData()
	{
	}
	
	public HelpPointSaveData(string _HelpPointId, string _DefaultTextId)
	{
		HelpPointId = _HelpPointId;
		DefaultTextId = _DefaultTextId;
	}
}

public class HelpPointsSaveData
{
 	public System.Collections.Generic.List<HelpPointSaveData> HelpPointDataList;

	public HelpPointsSaveData()
	{
		// A new instance starts with an empty list instead of null.
		HelpPointDataList = new System.Collections.Generic.List<HelpPointSaveData>();
	}
}
