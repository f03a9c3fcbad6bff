using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// This class will handle text from the localiseable text files
/// </summary>
public class TextManager : CalletorBehaviour
{
    /// <summary>
    /// Only read by LoadText, which runs from Awake, so changing it after the scene has loaded has
    /// no effect until the next load.
    /// </summary>
    public bool TestCoverage = false; //pumps very short text into all the text items to make the UI more visible
    
    private static TextManager mInstance = null;

    /// <summary>
    /// Shared by every instance and only reached from the main thread through RequestText.
    /// </summary>
    private static System.Random mRandom = new System.Random();

    private TextItems mTextItems;

    // text id, list of items to use
    private Dictionary<string, List<UsedTextItem>> mTextManagerItems = new Dictionary<string, List<UsedTextItem>>();
 
    /// <summary>
    /// Null until the first TextManager has run Awake, so callers that run earlier must check for
    /// null.
    /// </summary>
    public static TextManager Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Accessor to get the file name of the matching list of walker names, depending on language
    /// Eg) It'll return Text/BotNames_en if we are using the English language
    /// </summary>
    public string FileContainingWalkerNames
    {
        get
        {
            // Every language falls through to the English file, so adding a case here needs a
            // matching resource.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                default:
                    return "Text/BotNames_en";
            }
        }
    }
    
    protected override void Awake()
    {
        Debug.Log("TextManager.Awake()");

        base.Awake();

        // need to ensure this specific behaviour is only ever available in the game once (no duplicates)
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("TextManager - we were instantiating a second copy of TextManager, so destroying this instance");

            // Destroys the whole GameObject together with any other components on it, not only
            // this behaviour.
            DestroyImmediate(gameObject, true);
            return;
        }

        // now make sure we never destroy this instance
        DontDestroyOnLoad(this);
        mInstance = this;

        // Must run after mInstance is set, so RequestText from another Awake does not find an
        // empty table.
        LoadText();
    }

    //pre: text id (must have exact case)
    //returns a randomly selected bit of text
    public string RequestText(string textId)
    {
        if (string.IsNullOrEmpty(textId))
        {
            // Error strings are returned instead of thrown so that a bad id shows up on screen
            // rather than breaking the UI.
            return "ERROR - no text id!";
        }

        List<UsedTextItem> textItems;
        if (!(mTextManagerItems.TryGetValue(textId, out textItems)))
        {
            return ("ERROR - " + textId);
        }
        
        if (textItems.Count == 0)
        {
            return ("ERROR - " + textId);
        }

        // With one variant the Used flag is never touched, so the same text always comes back.
        if (textItems.Count == 1)
        {
            return textItems[0].Text;
        }

        // fish out all items that haven't yet been used
        List<UsedTextItem> unusedItems = new List<UsedTextItem>();

        foreach (var v in textItems)
        {
            if (!v.Used)
            {
                unusedItems.Add(v);
            }
        }


        // if they've all been used - reset them all to unused
        if (unusedItems.Count == 0)
        {
            foreach (UsedTextItem tiu in textItems)
            {
                tiu.Used = false;
            }


            // Every item has just been reset, so the full list can be used as the pool without
            // copying it.
            unusedItems = textItems;
        }

        int n = mRandom.Next(unusedItems.Count);

        UsedTextItem textItem = unusedItems[n];
        textItem.Used = true;

        return textItem.Text;
    }

    private void LoadText()
    {
        // Resources.Load wants a path without the extension, relative to a Resources folder.
        TextAsset t = Resources.Load(GetResourcePath(), typeof(TextAsset)) as TextAsset;
        mTextItems = Serialization.DeserialiseFromTextAsset<TextItems>(t);

        //instantiate our used text items for our data
        foreach (TextItem ti in mTextItems.Items)
        {
            mTextManagerItems[ti.Id] = new List<UsedTextItem>();
            if (TestCoverage)
            {
                // Coverage mode swaps every variant for one fixed placeholder string.
                mTextManagerItems[ti.Id].Add(new UsedTextItem("xxxxxxxxxxxxxx"));
            }
            else
            {
                // A RandomisedTextItem with no TextList gives null here, and this foreach would
                // throw on it.
                foreach (string s in ti.GetList())
                {
                    mTextManagerItems[ti.Id].Add(new UsedTextItem(s));
                }
            }
        }
    }

    private string GetResourcePath()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                // Only English and Chinese have their own files; any other system language gets
                // the English text.
                return CalletorPath.Combine("Text", "LocalisedText_en");
            case SystemLanguage.Chinese:
                return CalletorPath.Combine("Text", "LocalisedText_cn");
            default:
                return CalletorPath.Combine("Text", "LocalisedText_en");
        }
    }

    /// <summary>
    /// Wraps one variant with the flag RequestText uses to avoid repeats within a round.
    /// </summary>
    private class UsedTextItem
    {
        private string mText;

        public UsedTextItem(string text)
        {
            mText = text;
            Used = false;
        }

        public bool Used
        {
            get;
            set;
        }

        public string Text
        {
            get { return mText; }
        }
    }
    
    //use the LANG passed in to load the english or chinese text
    public static TextItems LoadLocaliseData(string lang)
    {
        TextItems tI = new TextItems();

        TextAsset t = Resources.Load(CalletorPath.Combine("Text","LocalisedText_" + lang), typeof(TextAsset)) as TextAsset;
        tI = Serialization.DeserialiseFromTextAsset<TextItems>(t);

        return tI;
    }

    //Converts the UTF8 Byte array to a String
    public static string UTF8ByteArrayToString(Byte[] characters)
    {  
        UTF8Encoding encoding = new UTF8Encoding();  
        String constructedString = encoding.GetString(characters);  
        return (constructedString);  
    }  
 
    //Converts the String to UTF8 Byte array and is used in De serialization
    public static Byte[] StringToUTF8ByteArray(String pXmlString)  
    {  
        UTF8Encoding encoding = new UTF8Encoding();  
        Byte[] byteArray = encoding.GetBytes(pXmlString);  
        return byteArray;  
    }  
 
    // Helper method to serialize the TextItems object to XML format  
    public static String SerializeObject(object pObject)  
    {  
        String XmlizedString = null;  
        MemoryStream memoryStream = new MemoryStream();  
        // The serializer is built for TextItems, so pObject has to be a TextItems or a subclass of
        // it.
        XmlSerializer xs = new XmlSerializer(typeof(TextItems));  
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);  
        xmlTextWriter.Formatting = Formatting.Indented;  
        xs.Serialize(xmlTextWriter, pObject); 
        
        // This gives back the same stream that was passed in, since the writer was built on it.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;  
        // ToArray copies the whole buffer whatever the stream position, so no rewind is needed
        // before it.
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());  

        return XmlizedString;  
    }  
 
    // Helper method to DeSerialize the XML string to a TextItems object
    public static object DeserializeObject(String pXmlizedString)
    {  
         XmlSerializer xs = new XmlSerializer(typeof(TextItems));  
         MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));  
         XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);  

        // The reader works on the stream itself, which starts at position 0 after construction.
        return xs.Deserialize(memoryStream);  
    }  
    
    //save the text items (with their hash values) back to the resource file
    public static void SaveHash(TextItems sTextItems, string lang)
    {
        // The path is relative to the working directory, which in the editor is the project
        // folder; on a device this path does not point into the project.
        string xmlString = ".\\Assets\\Resources\\Text\\LocalisedText_" + lang + ".xml";
        string text = SerializeObject(sTextItems);
        FileInfo fi = new FileInfo(xmlString);
        if (fi.Exists)
        {
            // Deleting first lets CreateText begin from an empty file.
            fi.Delete();
        }
        StreamWriter sw = fi.CreateText();
        sw.Write(text);
        sw.Close();
    }

    //export to target persistent excel sheet for hand porting
    //the LANG passed in is to show what is the current lang file is loaded in the game
    //in the excel row is NOT the actually file lang)
    public static void Export(TextItems mTextItems, Hashtable cnHashTable, string lang)
    {
        // persistentDataPath can be written on every platform, so the export also works outside
        // the editor.
        string strPersistentFilePath = CalletorPath.Combine(Application.persistentDataPath, "LocalisedText_" + lang + "_export.xml");
        string text = TextItemsToExcelTable(mTextItems, cnHashTable);
        FileInfo fi = new FileInfo(strPersistentFilePath);
        if (fi.Exists)
        {
        fi.Delete();
        }
        StreamWriter sw = fi.CreateText();
        sw.Write(text);
        sw.Close();
    }

    //import from target sheet
    //the LANG passed in should in same as the import file lang
    public static void Import(string lang)
    {
        string strPath = ".\\Assets\\Resources\\Text\\LocalisedText_" + lang + "_import.xml";
    }

    public static string TextItemsToExcelTable(TextItems mTextItems, Hashtable cnHashtable)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("<?xml version=\"1.0\"?>");
        sb.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
        sb.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
        sb.AppendLine(" <Worksheet ss:Name=\"Sheet1\">");
        sb.AppendLine("  <Table>");
        sb.AppendLine("   <Row>");
        sb.AppendLine("    <Cell><Data ss:Type=\"String\">ID</Data></Cell>");
        sb.AppendLine("    <Cell><Data ss:Type=\"String\">English</Data></Cell>");
        sb.AppendLine("    <Cell><Data ss:Type=\"String\">Chinese</Data></Cell>");
        sb.AppendLine("    <Cell><Data ss:Type=\"String\">Hash</Data></Cell>");
        sb.AppendLine("   </Row>");
        foreach (TextItem i in mTextItems.Items)
        {
            TextItem mCnTextItem = new TextItem();
            string mEnText = string.Empty;
            // When an id has no Chinese entry, the empty TextItem makes the Chinese and Hash cells
            // come out blank.
            if (cnHashtable.ContainsKey(i.Id))
            {
                mCnTextItem = (TextItem)cnHashtable[i.Id];
            }
            if (i.Text != null)
            {
                mEnText = i.Text;
            }
            //filter out texts with tags
            if (mEnText.IndexOf("<") == -1)
            {
                sb.AppendLine("   <Row>");
                sb.AppendLine("    <Cell><Data ss:Type=\"String\">" + i.Id.ToString() + "</Data></Cell>");
                sb.AppendLine("    <Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(mEnText) + "</Data></Cell>");
                sb.AppendLine("    <Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(mCnTextItem.Text) + "</Data></Cell>");
                sb.AppendLine("    <Cell><Data ss:Type=\"String\">" + mCnTextItem.EnHash + "</Data></Cell>");
                sb.AppendLine("   </Row>");
            }
        }
        sb.AppendLine("  </Table>");
        sb.AppendLine(" </Worksheet>");
        sb.AppendLine("</Workbook>");

        return sb.ToString();
}
}
