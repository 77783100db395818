/*
 * Checks LogWriter in the test process itself: both messages land in the day's log beside the
 * loaded NorviMex.exe, and a log older than eight days is deleted.
 */
using System;
using System.IO;
using CyviTo;
using Xunit;

namespace NorviMex.Tests
{
  public class LogWriterTests
  {
    [Fact]
    public void AppendsToTheDaysLogBesideTheProgramAndDeletesLogsOlderThanEightDays()
    {
      string today = AppFolder.TodaysLog();
      string dir = Path.GetDirectoryName(today) + "/";
      string old = dir + "norvimex_log.old.log";
      string recent = dir + "norvimex_log.recent.log";
      File.WriteAllText(old, "");
      // Nine and seven days old bracket the eight-day limit: only the older file is to be deleted.
      File.SetLastWriteTime(old, DateTime.Now.AddDays(-9));
      File.WriteAllText(recent, "");
      File.SetLastWriteTime(recent, DateTime.Now.AddDays(-7));
      string first = "first " + Guid.NewGuid();
      string second = "second " + Guid.NewGuid();

      LogWriter.Info(first);
      LogWriter.Error(second);

      string log = File.ReadAllText(today);
      Assert.Contains("INFO : ", log);
      // The first message must come before the ERROR header that follows it, so the two entries
      // are written in call order.
      Assert.True(log.IndexOf("  :" + first) < log.IndexOf("ERROR : ", log.IndexOf(first)));
      Assert.Contains("  :" + second, log);
      Assert.False(File.Exists(old));
      Assert.True(File.Exists(recent));
    }
  }
}
