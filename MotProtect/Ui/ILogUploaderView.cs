/*
 * Declares the log uploader view: it returns the selected and all logs, updates the list, and
 * gives the file name, start index and XML choice used for saving.
 */
using System;
using System.Collections.Generic;
using MotProtect.Model;

namespace MotProtect.Ui
{
  // Required methods for View
  public interface ILogUploaderView : IView
  {
    Log GetSelectedLog();
    List<Log> GetSelectedLogs();
    void SetLogList(List<Log> logs);
    String GetFileName();
    int GetStartIndex();
    bool SaveAsXml { get; }
    string AskFilename(string filename);
    List<Log> GetAllLogs();
    void UpdateLogList(List<Log> list);
    void SetFilenameSample(String filename);
  }
}
