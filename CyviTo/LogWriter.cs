/*
 * Appends entries to a daily log file in the running assembly's folder, and deletes that folder's
 * old .log files first. Info, Warning and Error pass a fixed tag to Log. Log rebuilds the path on
 * each call, prunes old files with ClearOld, makes sure the file exists and gives an append writer
 * to AppendLog, which writes one block per entry.
 */
using System;
using System.IO;
using System.Reflection;

namespace CyviTo
{
  public static class LogWriter
  {
    private const string SINFO = "INFO";
    private const string SWARNING = "WARNING";
    private const string SERROR = "ERROR";

    [ThreadStatic]
    private static string m_exePath = String.Empty;
    public static void Info(string logMessage)
    {
      Log(SINFO, logMessage);
    }
    public static void Warning(string logMessage)
    {
      Log(SWARNING, logMessage);
    }
    public static void Error(string logMessage)
    {
      Log(SERROR, logMessage);
    }

    public static void Log(string severity, string logMessage)
    {
      m_exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      DateTime now = DateTime.Now;
      // Pruning runs before the file name is appended, while the field still holds only the
      // folder.
      ClearOld(m_exePath, now);
      m_exePath = m_exePath + string.Format(@"\norvimex_log.{0:yyyy-MM-dd}.log", now);
      if (!File.Exists(m_exePath))
      {
        File.Create(m_exePath).Dispose();
      }
      using (StreamWriter w = File.AppendText(m_exePath))
      {
        AppendLog(severity, logMessage, w);
      }
    }

    private static void AppendLog(string severity, string logMessage, TextWriter txtWriter)
    {
      var now = DateTime.Now;
      txtWriter.Write("\r\n" + severity+ " : ");
      txtWriter.WriteLine("{0} {1}", now.ToLongDateString(), now.ToString("HH:mm:ss"));
      txtWriter.WriteLine("  :");
      txtWriter.WriteLine("  :{0}", logMessage);
      txtWriter.WriteLine("-------------------------------");
    }

    public static void ClearOld(string sourceDir, DateTime theDate)
    {
      // Every *.log file in the folder last written more than eight days before theDate is
      // deleted, whatever wrote it.
      var dateOld = theDate.AddDays(-8);

      string[] files = Directory.GetFiles(sourceDir, "*.log");
      foreach (string file in files)
      {
        if (File.GetLastWriteTime(file) < dateOld)
        {
          File.Delete(file);
        }
      }
    }

  }
}
