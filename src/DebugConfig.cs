using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

// POD class which is serialized by the XmlSerializer. Each instance holds a 
// named flag according to the 'filter' - when displaying a message filter the
// enum is used to flag the option on or off according to 'Enabled'
[Serializable]
public class NamedFilter
{
    /// <summary>
    /// The XmlSerializer needs a public parameterless constructor.
    /// </summary>
    public NamedFilter()
    {

    }

    public NamedFilter(MessageFilter filter, bool enabled)
    {
        Filter = filter;
        Enabled = enabled;
    }

    public MessageFilter Filter { get; set; }
    public bool Enabled { get; set; }
}

//  This is a container class. Read() will create and populate an instance 
//  of this type from the XML representation in a text asset. Writing an instance back
// out to file which means that Read() can be used to create xml data to 
// get you started.
[Serializable]
public class DebugConfig
{
    public DebugConfig()
    {

    }

    public bool SkipAnims { get; set; }
    private List<NamedFilter> mNamedFilters = new List<NamedFilter>();
    public List<NamedFilter> NamedFilters { get { return mNamedFilters; } set {mNamedFilters = value;} }

    public static DebugConfig Read(TextAsset textAsset)
    {
        Debug.Log(string.Format("DebugConfig.Read - {0}", textAsset.name));
        XmlSerializer serializer = new XmlSerializer(typeof(DebugConfig));
        XmlReaderSettings settings = new XmlReaderSettings();
        // No resolver, so the reader never fetches external entities or DTDs referenced by the
        // asset.
        settings.XmlResolver = null;
        using (MemoryStream ms = new MemoryStream(textAsset.bytes))
        using (XmlReader reader = XmlReader.Create(ms, settings))
        {
            return (DebugConfig)serializer.Deserialize(reader);
        }
    }

    public void Write(string fileName)
    {
        if (File.Exists(fileName))
        {
            File.Delete(fileName);
        }

        XmlSerializer serializer = new XmlSerializer(typeof(DebugConfig));
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        // An empty prefix and namespace stop the serializer adding its default xsi and xsd
        // declarations to the root.
        ns.Add(string.Empty, string.Empty);
        using (FileStream fs = new FileStream(fileName, FileMode.Create))
        {
            serializer.Serialize(fs, this, ns);
        }
    }

    /// <summary>
    /// All enabled wins over everything and returns at once; otherwise any enabled None empties the
    /// result. With no enabled entries the result is None.
    /// </summary>
    public MessageFilter GetFilter()
    {
        MessageFilter enabledFilters = MessageFilter.None;
        bool disableAll = false;
        foreach (NamedFilter namedFilter in mNamedFilters)
        {
            if (namedFilter.Enabled)
            {
                if (namedFilter.Filter == MessageFilter.None)
                {
                    disableAll = true;
                }

                if (namedFilter.Filter == MessageFilter.All)
                {
                    Debug.Log("DebugUtils - Enabling all filters");
                    return MessageFilter.All;
                }

                // Filters combine bitwise, so MessageFilter must be a flags enum.
                enabledFilters |= namedFilter.Filter;
            }
        }

        if (disableAll)
        {
            Debug.Log("DebugUtils - Disabling all filters");
            return MessageFilter.None;
        }

        return enabledFilters;
    }
}
