/*
 * Appends severity-tagged, timestamped entries to a daily log file in the running assembly's
 * folder. Info, Warning and Error forward to Log, which rebuilds the path on each call, creates
 * the file if it is missing, and hands an appending writer to AppendLog.
 */
using System;
using System.IO;
using System.Reflection;

namespace updateNorviMex
{
    public class LogWriter
    {
        /// <summary>
        /// Shared static field that Log overwrites on every call, first with the directory and then
        /// with the full file path.
        /// </summary>
        private static string m_exePath = string.Empty;
        private const string SINFO = "INFO";

        private const string SWARNING = "WARNING";
        private const string SERROR = "ERROR";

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
            DateTime dt = DateTime.Now;
            // The local date in the name gives each calendar day its own file.
            m_exePath = m_exePath + "\\norvimex_log." + dt.ToString("yyyy-MM-dd") + ".log";

            if (!File.Exists(m_exePath))
            {
                File.Create(m_exePath).Dispose();
            }
            // The writer is disposed after each entry, so no handle stays open between calls.
            using (StreamWriter w = File.AppendText(m_exePath))
            {
                AppendLog(severity, logMessage, w);
            }
        }

        private static void AppendLog(string severity, string logMessage, TextWriter txtWriter)
        {
            DateTime dt = DateTime.Now;
            // The leading line break sets each entry apart from the one before it.
            txtWriter.Write("\r\n" + severity + " : ");
            txtWriter.WriteLine("{0} {1}", dt.ToLongDateString(), dt.ToString("HH:mm:ss"));
            txtWriter.WriteLine("  :");
            txtWriter.WriteLine("  :{0}", logMessage);
            txtWriter.WriteLine("-------------------------------");
        }
    }
}
