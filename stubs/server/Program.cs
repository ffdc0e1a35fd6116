// Stand-in for the server side (test_get.php, test_post.php and sync_key.php), not that server: a
// small HttpListener program that speaks the protocol through the project's SMAES and starts from
// its built-in prm_key. Argument: the prefix to listen on (default http://localhost:8080/).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

string prefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
HttpListener listener = new HttpListener();
listener.Prefixes.Add(prefix);
listener.Start();
Console.WriteLine("listening on " + prefix);
SMAES aes = new SMAES();
while (true)
{
  HttpListenerContext context = listener.GetContext();
  string reply = null;
  try
  {
    switch (Path.GetFileName(context.Request.Url.AbsolutePath))
    {
      case "test_get.php":
        // The whole query comes encrypted in prm.
        reply = aes.Encrypt(HttpUtility.ParseQueryString(aes.DecryptIf(context.Request.QueryString["prm"]))["returnval"]);
        break;
      case "test_post.php":
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        reply = aes.Encrypt(string.Join(", ", new[] {"param1", "param2", "param3"}.Select(name => aes.DecryptIf(form[name]))));
        break;
      case "sync_key.php":
        // The new key goes out under the current one, then serves every later request.
        string key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        reply = aes.Encrypt(key);
        SMAES.setKY(key);
        break;
    }
  }
  catch (Exception e)
  {
    Console.Error.WriteLine(e.Message);
    context.Response.StatusCode = 500;
  }
  if (reply != null) context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
  else if (context.Response.StatusCode == 200) context.Response.StatusCode = 404;
  context.Response.Close();
}
