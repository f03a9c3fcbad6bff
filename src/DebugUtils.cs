using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DebugUtils
{
    private static DebugConfig mConfig;
    public static DebugConfig Config { get { return mConfig; } }

    /// <summary>
    /// The message queue that will be written to disk.
    /// </summary>
    private static Queue m_messageQueue = new Queue(100);
    /// <summary>
    /// Nothing is logged through LogMessage until Initialise sets this.
    /// </summary>
    private static MessageFilter sFilter = MessageFilter.None;

    /// <summary>
    /// Calls to every method marked Conditional DEBUG, arguments included, are removed when DEBUG
    /// is not defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void AssertMsg(bool condition, string format, params object[] args)
    {
        if (!condition)
        {
            Debug.LogError(string.Format(format, args));
            // Pauses the editor so the failed assertion can be inspected.
            Debug.Break();
        }
    }
    
    [System.Diagnostics.Conditional("DEBUG")]
    public static void LogError(string format, params object[] args)              
    {
        string str = string.Format(format, args);
        Debug.LogError(str);
        // Errors and warnings bypass the filter and are always queued for the file.
        m_messageQueue.Enqueue(str);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public static void LogWarning(string format, params object[] args) 
    {
        string str = string.Format(format, args);
        Debug.LogWarning(str);
        m_messageQueue.Enqueue(str);
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public static void LogMessage(string format, params object[] args)
    {
        // Messages without a filter are shown only when All or the Undefined bit is on.
        if (sFilter == MessageFilter.All ||
            ((sFilter & MessageFilter.Undefined) != 0))
        {
            Log(format, args);
        }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public static void LogMessage(MessageFilter filter, string format, params object[] args) 
    {
        if (sFilter == MessageFilter.All ||
            (filter & sFilter) != 0)
        {
            Log(format, args);
        }
    }

    [System.Diagnostics.Conditional("DEBUG")]
    public static void Initialise()
    {
        string logFile = LogFileName;
        // Each session starts with an empty log file.
        if (File.Exists(logFile))
        {
            File.Delete(logFile);
        }
        File.Create(LogFileName).Close();

        // Reads config written a text file named CalletorConfig and stored in Resources folder

        TextAsset config = (TextAsset)Resources.Load("CalletorConfig", typeof(TextAsset));

        if (config != null)
        {
            mConfig = DebugConfig.Read(config);
        }
        else if (Application.isEditor)
        {

            Debug.Log("DebugUtils.Initialise - creating new CalletorConfig");
            // Create an empty config representation which will then be written
            // and then re-read so that the new filter is set.
            mConfig = new DebugConfig();
            // Lists every filter, all off, so the generated file shows every option to edit.
            foreach (MessageFilter filter in Enum.GetValues(typeof(MessageFilter)))
            {
                mConfig.NamedFilters.Add(new NamedFilter(filter, false));
            }

            // create a new named file containing the current state of the filters
            string save = CalletorPath.Combine(CalletorPath.Combine("Assets", "Resources"), "CalletorConfig.xml");
            Debug.Log(string.Format("Creating new config at {0}", save));

            // The new file is not read back, so this first run ends up with filter None because
            // all entries are off.
            mConfig.Write(save);
        }
        else
        {
            mConfig = new DebugConfig();
            sFilter = MessageFilter.None;
            return;
        }
        sFilter = mConfig.GetFilter();

        Debug.Log(string.Format("DebugUtils.Initialise: filter = {0}", sFilter));
    }

    /// <summary>
    /// This is the MonoBehaviour entrypoint to the class. It writes any queued messages to disk.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    public static void Update()
    {
        if (m_messageQueue.Count == 0)
        {
            return;
        }

        // A failed write is swallowed; messages dequeued before the failure are lost.
        try
        {
            using (StreamWriter sw = File.AppendText(LogFileName))
            {
                while (m_messageQueue.Count > 0)
                {
                    LogToFile((string)m_messageQueue.Dequeue(), sw);
                }

                sw.Flush();
            }
        }
        catch (IOException)
        {

        }
    }

    /// <summary>
    /// Logs the message to the screen and to the message queue which will eventually be written to disk.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    private static void Log(string format, params object[] args)
    {
        string str = string.Format(format, args);
        Debug.Log(str);
        m_messageQueue.Enqueue(str);
    }

    /// <summary>
    /// The path to the log file.
    /// </summary>
    private static string LogFileName
    {
        // Named .xml but written as plain timestamped lines.
        get { return CalletorPath.Combine(Application.persistentDataPath, "CalletorLogFile.xml"); }
    }
   
    private static void LogToFile(string logMessage, TextWriter w)
    {
        w.WriteLine("{0} {1} : {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), logMessage);
    }
}
