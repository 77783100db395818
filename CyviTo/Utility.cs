/*
 * Runs getvol.cmd from the given application folder with argument C:, reads its standard output,
 * and scans it line by line for two four-character alphanumeric groups joined by a hyphen. Each
 * line holding such a token overwrites the result, so the last matching line wins; with no match
 * an empty string is returned.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace CyviTo
{
    public static class Utility
    {
        public static string GetHdserial(string applicationPath)
        {
            string OutputContent = "";
            string hdserial = "";
            using (Process newP = new Process())
            {
                ProcessStartInfo proc = new ProcessStartInfo();
                // With applicationPath C:\App this resolves to C:\App\getvol.cmd.
                proc.FileName = $"{applicationPath}\\getvol.cmd";
                proc.Arguments = "C:";
                proc.WorkingDirectory = applicationPath;
                // Shell execution must be off for standard output to be redirected.
                proc.UseShellExecute = false;
                proc.RedirectStandardOutput = true;
                newP.StartInfo = proc;
                newP.Start();
                // Blocks until the script closes its output.
                OutputContent = newP.StandardOutput.ReadToEnd();
            }

            string regex = @"([0-9a-zA-Z]{4}-[0-9a-zA-Z]{4})";
            RegexOptions options = RegexOptions.None;
            // A single match running past one second throws RegexMatchTimeoutException.
            TimeSpan timeout = TimeSpan.FromMilliseconds(1000);
            var Rx = new Regex(regex, options, timeout);



            using (StringReader reader = new StringReader(OutputContent))
            {
                var line = string.Empty;
                do
                {
                    line = reader.ReadLine();
                    if (line != null)
                    {
				        var m = Rx.Match(line);

				        if (m.Success)
				        {
                            // Keeps only the first match on the line; break exits before NextMatch
                            // runs.
                            while (m.Success)
                            {
                                if (m.GetType().Name == "Match")
                                {
                                    hdserial = m.Value;
                                    break;
                                }
                                m = m.NextMatch();
                            }
                        }
                    }

                } while (line != null);
            }
            return hdserial;
        }
    }
}
