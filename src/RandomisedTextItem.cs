using System.Collections.Generic;
using System.Xml.Serialization;

//a single localised text item, that has multiple possible values

public class RandomisedTextItem : TextItem
{
    [XmlArray(ElementName = "TextList")] //need to specify otherwise will be called Array. Bad practice to return generic Array
    [XmlArrayItem(ElementName = "Text")]
    public List<string> TextList
    { get; set; }

    /// <summary>
    /// Returns the list itself, not a copy, and null when the XML holds no TextList.
    /// </summary>
    public override List<string> GetList()
    {
        return TextList;
    }
}
