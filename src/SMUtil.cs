using System;
using Boo.Lang.Runtime;

[Serializable]
public class SMUtil
{
  /// <summary>
  /// Replaces the query of the URL by one parameter, prm, that holds it encrypted; a URL without
  /// '?' comes back as it is.
  /// </summary>
  public static string encryptURL(string url)
  {
    int query = url.IndexOf('?');
    if (query < 0) return url;
    return RuntimeServices.op_Addition(url.Substring(0, query + 1), RuntimeServices.op_Addition("prm=", Uri.EscapeDataString(new SMAES().Encrypt(url.Substring(query + 1)))));
  }
}
