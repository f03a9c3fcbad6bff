using System.Collections.Generic;
using System.Xml.Serialization;

//a single item of localised text
[XmlInclude(typeof(RandomisedTextItem))] //need to tell XMLserializer about subclasses
public class TextItem
{
    public string Id //unique id for this text
    { get; set; }

    public string Text //localised text
    { get; set; }

    public string EnHash
    { get; set; }

    /// <summary>
    /// Useful for when we may have multipe texts for the same ID and want to pick one randomly
    /// </summary>
	public virtual List<string> GetList()
    {
        List<string> l = new List<string>();
        l.Add(Text);
        return l;
    }
}
