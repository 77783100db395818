/*
 * Checks IniFile on a temp file and on the stub server: case-insensitive sections and keys,
 * trimmed values, "" for whatever is missing, writes that keep unrelated lines, and reading a
 * remote file.
 */
using System;
using System.IO;
using CyviTo;
using Xunit;

namespace NorviMex.Tests
{
  public class IniFileTests
  {
    private readonly string path = Path.GetTempFileName();

    [Fact]
    public void ReadsValuesAndGivesEmptyWhenFileSectionOrKeyIsMissing()
    {
      File.WriteAllText(path, "[ROOT]\r\nversion = 1.2\r\nrunner=a.jar,b.jar\r\n\r\n[Other]\r\nname=x\r\n");
      var ini = new IniFile(path);
      // "version = 1.2" shows that spaces around both the key and the value are trimmed.
      Assert.Equal("1.2", ini.IniReadValue("root", "VERSION"));
      Assert.Equal("a.jar,b.jar", ini.IniReadValue("ROOT", "runner"));
      // name exists only under [Other], so looking it up under ROOT gives "".
      Assert.Equal("", ini.IniReadValue("ROOT", "name"));
      Assert.Equal("", ini.IniReadValue("Missing", "version"));
      Assert.Equal("", new IniFile(path + ".missing").IniReadValue("ROOT", "version"));
    }

    [Fact]
    public void WritesIntoANewFileAndIntoAnExistingOneKeepingItsOtherLines()
    {
      File.Delete(path);
      var ini = new IniFile(path);
      ini.IniWriteValue("Server", "URL", "http://a/");
      Assert.Equal(new[] { "[Server]", "URL=http://a/" }, File.ReadAllLines(path));

      File.WriteAllText(path, "; kept\r\n[DEFAULT]\r\nremoteurl=r\r\ncommandparameter=old\r\n\r\n[Other]\r\nx=1\r\n");
      ini.IniWriteValue("DEFAULT", "commandparameter", "-cp \"client.jar;lib/*\"");
      ini.IniWriteValue("DEFAULT", "JavaHomePath", "jre");
      ini.IniWriteValue("Update", "autoUpdate", "false");
      // commandparameter is replaced in place, JavaHomePath goes after DEFAULT's last non-empty
      // line and before the blank line, and the missing Update section is appended at the end.
      Assert.Equal(new[] { "; kept", "[DEFAULT]", "remoteurl=r", "commandparameter=-cp \"client.jar;lib/*\"", "JavaHomePath=jre", "", "[Other]", "x=1", "[Update]", "autoUpdate=false" },
        File.ReadAllLines(path));
    }

    [Fact]
    public void ReadsARemoteFileByItsUrl()
    {
      using (var app = new AppFolder())
      {
        var ini = new IniFile(new Uri(app.Url + "norvimex/appversion.ini"));
        Assert.Equal("1.0.0", ini.IniReadValue("ROOT", "version"));
        // The stub server replaces {host} in .ini files with its host:port.
        Assert.Equal(app.Server.Host, ini.IniReadValue("ROOT", "newurl"));
      }
    }
  }
}
