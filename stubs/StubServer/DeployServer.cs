// Stand-in for NorviMex's deploy server (NorviMex.ini, appversion.ini, runner files) and for the
// capture server's CaptureServlet: a small HttpListener on 127.0.0.1.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace StubServer
{
  public class DeployServer : IDisposable
  {
    private readonly HttpListener listener = new HttpListener();
    private readonly string root;
    private readonly string appDir;
    private readonly CaptureServlet servlet;

    /// <summary>
    /// Serves the files under root, with {host} in .ini files replaced by this server's host:port.
    /// Runner files under x86_64/ and x86_32/ are the files of their parent folder, else those of
    /// appDir (the NorviMex build). Requests for CaptureServlet go to the servlet.
    /// </summary>
    public DeployServer(int port, string root, string appDir, string captureData)
    {
      Host = "127.0.0.1:" + port;
      this.root = Path.GetFullPath(root) + Path.DirectorySeparatorChar;
      this.appDir = Path.GetFullPath(appDir) + Path.DirectorySeparatorChar;
      servlet = new CaptureServlet(captureData);
      listener.Prefixes.Add("http://" + Host + "/");
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public string Host { get; }

    private void Serve()
    {
      while (listener.IsListening)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }
        try
        {
          Console.WriteLine(context.Request.HttpMethod + " " + context.Request.RawUrl);
          byte[] body = Answer(context.Request);
          if (body == null)
          {
            context.Response.StatusCode = 404;
          }
          else
          {
            context.Response.OutputStream.Write(body, 0, body.Length);
          }
        }
        catch (Exception ex)
        {
          Console.WriteLine(ex.Message);
          context.Response.StatusCode = 500;
        }
        context.Response.Close();
      }
    }

    private byte[] Answer(HttpListenerRequest request)
    {
      string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
      if (path.EndsWith("/CaptureServlet", StringComparison.Ordinal))
      {
        return Encoding.UTF8.GetBytes(servlet.Answer(request.QueryString.AllKeys.Where(key => key != null).ToDictionary(key => key, key => request.QueryString[key])));
      }
      string file = Path.GetFullPath(root + path.TrimStart('/'));
      string folder = Path.GetDirectoryName(file);
      string name = Path.GetFileName(file);
      if (!File.Exists(file) && (Path.GetFileName(folder) == "x86_64" || Path.GetFileName(folder) == "x86_32"))
      {
        file = Path.Combine(Path.GetDirectoryName(folder), name);
        if (!File.Exists(file))
        {
          file = appDir + name;
        }
      }
      if (!(file.StartsWith(root, StringComparison.Ordinal) || file.StartsWith(appDir, StringComparison.Ordinal)) || !File.Exists(file))
      {
        return null;
      }
      if (file.EndsWith(".ini", StringComparison.Ordinal))
      {
        return Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{host}", Host));
      }
      return File.ReadAllBytes(file);
    }

    public void Dispose()
    {
      listener.Close();
    }
  }
}
