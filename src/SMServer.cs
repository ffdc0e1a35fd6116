using System;

[Serializable]
public class SMServer
{
  // The server's base URL, ending in '/'.
  public static string g_url = "http://localhost:8080/";

  public static string getPath() => g_url;
}
