using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace CyviTo
{
  /// <summary>
  /// Reads and writes an ini file ([section] lines, then key=value lines), in managed code.
  /// Section and key names are matched without regard to case.
  /// </summary>
  public class IniFile
  {
    private readonly string path;
    private readonly string[] remoteLines;

    public IniFile(string INIPath)
    {
      path = INIPath;
    }

    /// <summary>
    /// Reads a remote ini file once, e.g. the update server's appversion.ini; it can't be written.
    /// </summary>
    public IniFile(Uri url)
    {
      using (WebClient client = new WebClient())
      {
        remoteLines = client.DownloadString(url).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
      }
    }

    /// <summary>
    /// Sets the key in the section, adding the section and the file when missing; other lines stay.
    /// </summary>
    public void IniWriteValue(string Section, string Key, string Value)
    {
      List<string> lines = ReadLines();
      int index = FindKey(lines, Section, Key, out int sectionEnd);
      if (index >= 0)
      {
        lines[index] = Key + "=" + Value;
      }
      else if (sectionEnd >= 0)
      {
        lines.Insert(sectionEnd, Key + "=" + Value);
      }
      else
      {
        lines.Add("[" + Section + "]");
        lines.Add(Key + "=" + Value);
      }
      File.WriteAllLines(path, lines);
    }

    /// <summary>
    /// The value of the key in the section; an empty string when file, section or key is missing.
    /// </summary>
    public string IniReadValue(string Section, string Key)
    {
      List<string> lines = ReadLines();
      int index = FindKey(lines, Section, Key, out _);
      return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
    }

    private List<string> ReadLines()
    {
      if (remoteLines != null)
      {
        return new List<string>(remoteLines);
      }
      return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
    }

    /// <summary>
    /// The index of the key's line in the section, or -1; sectionEnd is the index after the section's
    /// last non-empty line, or -1 when the section is missing.
    /// </summary>
    private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
    {
      sectionEnd = -1;
      bool inSection = false;
      for (int i = 0; i < lines.Count; i++)
      {
        string line = lines[i].Trim();
        if (line.StartsWith("[") && line.EndsWith("]"))
        {
          inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
          if (inSection)
          {
            sectionEnd = i + 1;
          }
        }
        else if (inSection && line.Length > 0)
        {
          sectionEnd = i + 1;
          int equals = line.IndexOf('=');
          if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
          {
            return i;
          }
        }
      }
      return -1;
    }
  }
}
