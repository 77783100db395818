// Stand-in for the capture server's CaptureServlet: companies, their filiali, users and captures
// from a JSON file, kept in memory while the server runs. getfiliali hands out a session id; the
// other requests are answered only with the company's latest one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace StubServer
{
  public class CaptureServlet
  {
    private readonly JObject companies;

    public CaptureServlet(string dataFile)
    {
      companies = JObject.Parse(File.ReadAllText(dataFile));
    }

    public string Answer(Dictionary<string, string> query)
    {
      lock (companies)
      {
        if (!(companies[query["azicode"]] is JObject company))
        {
          return "[]";
        }
        if (query["cmdtype"] != "getfiliali" && !(query.TryGetValue("sessionid", out string sessionid) && sessionid == (string)company["session"]))
        {
          return "[]";
        }
        var captures = (JArray)company["captures"];
        switch (query["cmdtype"])
        {
          case "getfiliali":
            string session = Guid.NewGuid().ToString("N");
            company["session"] = session;
            foreach (JToken filiale in company["filiali"])
            {
              filiale["SessionID"] = session;
            }
            return company["filiali"].ToString();
          case "login":
            JToken user = company["users"].FirstOrDefault(u => (string)u["username"] == query["username"] && (string)u["pwd"] == query["pwd"]);
            return user == null ? "[]" : user["record"].ToString();
          case "getcaptureconfig":
            return captures.ToString();
          case "savecapture":
            JObject capture = JObject.Parse(query["act"]);
            if ((int)capture["Cfgid"] == 0)
            {
              capture["Cfgid"] = captures.Select(c => (int)c["Cfgid"]).DefaultIfEmpty(0).Max() + 1;
              captures.Add(capture);
            }
            else
            {
              Find(captures, capture).Replace(capture);
            }
            return capture.ToString();
          case "deletecapture":
            Find(captures, JObject.Parse(query["act"])).Remove();
            return "true";
          default:
            throw new ArgumentException("unknown cmdtype " + query["cmdtype"]);
        }
      }
    }

    private static JToken Find(JArray captures, JObject capture)
    {
      return captures.First(c => (int)c["Cfgid"] == (int)capture["Cfgid"]);
    }
  }
}
