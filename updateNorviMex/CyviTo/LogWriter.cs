/*
 * Each call writes one entry, tagged with a severity and a timestamp, to a log file named by the
 * current date in the running assembly's folder.
 */
using System;
using System.IO;
using System.Reflection;

namespace CyviTo
{
    public static class LogWriter
    {
        [ThreadStatic]
        private static string m_exePath = string.Empty;
        private const string SWARNING = "WARNING";
        private const string SERROR = "ERROR";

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
            // The path is rebuilt on every call, so entries written after midnight go to the new
            // day's file.
            m_exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            DateTime dtNow = DateTime.Now;
            // Example: "...\norvimex_update_log.2024-03-05.log".
            m_exePath = m_exePath + "\\norvimex_update_log." + dtNow.ToString("yyyy-MM-dd") + ".log";
            if (!File.Exists(m_exePath))
            {
                // Create returns an open stream, and disposing it frees the file before AppendText
                // reopens it.
                File.Create(m_exePath).Dispose();
            }

            using (StreamWriter w = File.AppendText(m_exePath))
            {
                AppendLog(severity, logMessage, w);
            }
        }


        private static void AppendLog(string severity,string logMessage, TextWriter txtWriter)
        {
            DateTime dtNow = DateTime.Now;
            // The leading line break and the dashed closing line keep entries apart.
            txtWriter.Write("\r\n" + severity + " : ");
            txtWriter.WriteLine("{0} {1}", dtNow.ToLongDateString(),dtNow.ToString("HH:mm:ss"));
            txtWriter.WriteLine("  :");
            txtWriter.WriteLine("  :{0}", logMessage);
            txtWriter.WriteLine("-------------------------------");
        }
    }
}
