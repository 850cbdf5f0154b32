/*
 * Watches two boolean trigger tags and resets each to false after acting on it. When the local tag
 * turns true, it builds a text report listing every delegate subscribed to the tag manager's
 * events and to each tag's events, then writes it to a per-instance file in the temp folder. When
 * the system tag turns true, it sets every tag in the TEVENT group to "True"; only the instance
 * with Id 1 looks up and handles that tag. The host has to call TaskLoad, TaskInitialize, TaskRun
 * and TaskShutdown in that order, because each step relies on fields set by the one before it.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.Library
{
  class TaskTagEventDebugger
  {
    /// <summary>
    /// Group name that picks which tags the system trigger sets to "True".
    /// </summary>
    private const string TEVENT_TAG_GROUP = "TEVENT";

    /// <summary>
    /// Built once in the constructor from the short name, so instances with different short names
    /// write to separate files.
    /// </summary>
    private string LOG_FILE;
    private ICylavelService m_service;

    private ILogger Log;

    /// <summary>
    /// Looked up only when m_Id is 1 and stays null otherwise; the handlers and TaskShutdown check
    /// it for null before use.
    /// </summary>
    private TagBool m_SystemTaskTag;
    private TagBool m_LocalTaskTag;

    private string m_ShortName;
    private string m_LongName;
    private int m_Id;

    #region // Constructor //

    /// <summary>
    /// Constructor
    /// </summary>
    public TaskTagEventDebugger(
      string ShortName,
      string LongName,
      int Id)
    {
      m_ShortName = ShortName;
      m_LongName = LongName;
      m_Id = Id;
      // For example, a short name of "ABC" gives "ABC_tag_event_log.txt" inside
      // Configuration.TempFolder.
      LOG_FILE = Path.Combine(Configuration.TempFolder, m_ShortName + "_tag_event_log.txt");
    }

    #endregion

    #region // Task Events //

    /// <summary>
    /// Initializes all the components that make this task.
    /// </summary>
    public void TaskLoad(string[] args, ICylavelService service)
    {
      m_service = service;
      // TaskInitialize and both handlers use these two fields, so TaskLoad has to run before them.
      Log = service.Logger;
    }

    /// <summary>
    /// Initializes the task after the load function has been called. This is where
    /// you should create tags unless you have a very good reason to create them in
    /// the load function.
    /// </summary>
    public void TaskInitialize()
    {
      try
      {
        Log.Info("Initializing Tag Event Debugger...");

        string tagName = "TAG_EVENT_" + m_ShortName;

        // The return value is ignored; TaskRun subscribes only if the field ends up non-null.
        m_service.Tags.TryFindByName(tagName, out m_LocalTaskTag);

        // Only the instance with Id 1 looks up the shared system tag, so only that instance reacts
        // to it.
        if (m_Id == 1)
        {
          tagName = "TAG_EVENT_SYSTEM";
          m_service.Tags.TryFindByName(tagName, out m_SystemTaskTag);
        }
      }
      catch (Exception ex)
      {
        Log.Error(String.Format(
          "EXCEPTION[TaskInitialize]: {0}\n*--->> STACK TRACE: <<---*\n{1}",
          ex.Message, ex.StackTrace));
      }
    }

    /// <summary>
    /// After all the components of your task have been initialized and are 
    /// ready to go, this function gets called. This is where you can connect 
    /// tag delegates or kick off threads to run in the background.
    /// </summary>
    public void TaskRun()
    {
      // Handlers are attached here rather than in TaskInitialize, so no report runs before every
      // instance has found its tags.
      if (m_Id == 1 && m_SystemTaskTag != null)
      {
        m_SystemTaskTag.OnTagValueChange += OnSystemTagEventLogValueChange;
      }

      if (m_LocalTaskTag != null)
      {
        m_LocalTaskTag.OnTagValueChange += OnTagEventLogValueChange;
      }
    }

    private void OnSystemTagEventLogValueChange(object sender, TagEventArgs e)
    {
      // This handler also fires on the change to false made at the end of this block; the Value
      // check makes that second call do nothing.
      if (m_SystemTaskTag != null && m_SystemTaskTag.Value)
      {
        var tags = from ITag t in m_service.Tags
                   where t.Groups.Contains(TEVENT_TAG_GROUP)
                   orderby t.HmiLabel ascending
                   select t;

        foreach(ITag t in tags)
        {
          // Tags are written through their string value in HmiLabel order.
          t.ValueStr = "True";
        }

        // Resetting to false lets the next change to true trigger the handler again.
        m_SystemTaskTag.Value = false;
      }
    }

    private void OnTagEventLogValueChange(object sender, TagEventArgs e)
    {
      if (m_LocalTaskTag != null && m_LocalTaskTag.Value)
      {
        StringBuilder str = new StringBuilder();
        try
        {
          str.AppendLine(m_ShortName + ": Tag Event Report");

          // The as cast gives null if the service's tag collection is not a TagsManager; the calls
          // below then throw, and the catch writes the exception text into the report.
          TagsManager tagsManager = m_service.Tags as TagsManager;

          // The query is deferred, so each of the three per-tag helpers below enumerates and sorts
          // the tags again. Any entry that is not a Tag becomes null here.
          IEnumerable<Tag> tags = from ITag t in tagsManager.OrderBy(t => t.HmiLabel)
                                  select t as Tag;

          str.AppendLine("-------------------------------");
          str.AppendLine(" Manager Tag Update Event List ");
          str.AppendLine("-------------------------------");

          str.AppendLine(GetFormatedDelegateListMethodNames(
            tagsManager.TagValueUpdatedDelegate, 
            "Value_Update",
            null));

          str.AppendLine("-------------------------------");
          str.AppendLine(" Manager Tag Change Event List ");
          str.AppendLine("-------------------------------");

          str.AppendLine(GetFormatedDelegateListMethodNames(
            tagsManager.TagValueChangedDelegate,
            "Value_Change",
            null));

          str.AppendLine("-------------------------------");
          str.AppendLine("Manager Tag Property Event List");
          str.AppendLine("-------------------------------");

          str.AppendLine(GetFormatedDelegateListMethodNames(
            tagsManager.TagPropertyUpdatedDelegate,
            "Value_Create",
            null));

          str.AppendLine("-------------------------------");
          str.AppendLine(" Manager Tag Create Event List ");
          str.AppendLine("-------------------------------");

          str.AppendLine(GetFormatedDelegateListMethodNames(
            tagsManager.TagCreatedDelegate,
            "Value_Create",
            null));

          str.AppendLine("-------------------------------");
          str.AppendLine(" Manager Tag Delete Event List ");
          str.AppendLine("-------------------------------");

          str.AppendLine(GetFormatedDelegateListMethodNames(
            tagsManager.TagDeletedDelegate,
            "Value_Create",
            null));

          str.Append(GetTagUpdateEvents(tags));

          str.Append(GetTagChangeEvents(tags));

          str.Append(GetTagPropertieUpdateEvents(tags));

          str.AppendLine();
          str.AppendLine(m_ShortName + " End of Tag Event Report");
        }
        catch (Exception ex)
        {
          // The exception text is appended after any sections already built, so a partial report
          // is still written to the file.
          str.AppendLine(String.Format(
            "EXCEPTION[OnTagEventLogValueChange]: {0}\n*--->> STACK TRACE: <<---*\n{1}",
            ex.Message, ex.StackTrace));
        }

        // WriteStringToFile appends, so the old file is deleted first and holds only the latest
        // report; both return values are ignored.
        ClearFile();
        WriteStringToFile(str.ToString());

        m_LocalTaskTag.Value = false;
      }
    }

    /// <summary>
    /// Produces one block per tag, in the order of the sequence passed in, using the formatter
    /// below.
    /// </summary>
    private static string GetTagUpdateEvents(IEnumerable<Tag> tags)
    {
      StringBuilder str = new StringBuilder();

      str.AppendLine("-------------------------------");
      str.AppendLine("     Tag Update Event List     ");
      str.AppendLine("-------------------------------");

      foreach (Tag t in tags)
      {
        str.AppendLine(GetFormatedDelegateListMethodNames(
          t.TagValueUpdateDelegate, 
          "Value_Update",
          t));
      }

      return str.ToString();
    }

    private static string GetTagChangeEvents(IEnumerable<Tag> tags)
    {
      StringBuilder str = new StringBuilder();

      str.AppendLine("-------------------------------");
      str.AppendLine("     Tag Change Event List     ");
      str.AppendLine("-------------------------------");

      foreach (Tag t in tags)
      {
        str.AppendLine(GetFormatedDelegateListMethodNames(
          t.TagValueChangeDelegate,
          "Value_Change",
          t));
      }

      return str.ToString();
    }

    private static string GetTagPropertieUpdateEvents(IEnumerable<Tag> tags)
    {
      StringBuilder str = new StringBuilder();

      str.AppendLine("-------------------------------");
      str.AppendLine("Tag Property Update Event List ");
      str.AppendLine("-------------------------------");

      foreach (Tag t in tags)
      {
        str.AppendLine(GetFormatedDelegateListMethodNames(
          t.TagPropertyUpdateDelegate,
          "Property_Update",
          t));
      }

      return str.ToString();
    }

    /// <summary>
    /// For example, with a null tag and two delegates this gives "Manager: Value_Update, 2
    /// Delegates" followed by two tab-indented "Class::Method" lines. Because the caller adds its
    /// own AppendLine, each block ends with a blank line.
    /// </summary>
    private static string GetFormatedDelegateListMethodNames(
      Delegate[] del, string evtType, ITag tag)
    {
      List<String> methodNames = GetDelegateListMethodNames(del);

      string tagName = (tag == null ? "Manager" : tag.Name);

      StringBuilder str = new StringBuilder();
      str.AppendLine(String.Format("{0}: {1}, {2} Delegates",
        tagName, evtType, methodNames.Count));

      if (methodNames.Count > 0)
      {
        foreach (string s in methodNames)
        {
          str.AppendLine(((char)0x09) + s);
        }
      }

      return str.ToString();
    }

    /// <summary>
    /// A null array gives an empty list. A delegate with a null Target makes GetType throw; the
    /// empty catch then returns only the names collected up to that delegate.
    /// </summary>
    private static List<string> GetDelegateListMethodNames(Delegate[] delegateList)
    {
      List<String> delegateMethods = new List<String>();

      try
      {
        if (delegateList == null)
        {
          return delegateMethods;
        }

        foreach (Delegate d in delegateList)
        {
          delegateMethods.Add(string.Format("{0}::{1}", d.Target.GetType().Name, d.Method.Name));
        }
      }
      catch (Exception)
      {
      }
      return delegateMethods;
    }

    /// <summary>
    /// Returns false only if File.Delete throws. A missing file does not throw, so it also returns
    /// true.
    /// </summary>
    private bool ClearFile()
    {
      try
      {
        File.Delete(LOG_FILE);
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    private bool WriteStringToFile(String str)
    {
      try
      {
        // AppendText creates the file if it does not exist.
        using (StreamWriter sw = System.IO.File.AppendText(LOG_FILE))
        {
          sw.WriteLine("-------------------------------");
          // Each report is framed by dashed lines and a header with the local time followed by the
          // date.
          sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
          sw.WriteLine(str);
          sw.WriteLine("-------------------------------");
        }
      }
      catch (Exception)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// This function gets called when the task gets shutdown. 
    /// This is a good place to disconnect all your local tag delegates.
    /// </summary>
    public void TaskShutdown()
    {
      // Removes the handlers added in TaskRun, so the tags no longer call into this instance after
      // shutdown.
      if (m_SystemTaskTag != null)
      {
        m_SystemTaskTag.OnTagValueChange -= OnSystemTagEventLogValueChange;
      }

      if (m_LocalTaskTag != null)
      {
        m_LocalTaskTag.OnTagValueChange -= OnTagEventLogValueChange;
      }
    }

    #endregion
  }

}
