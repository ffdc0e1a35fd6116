/*
 * Runs the screens end to end against a real server process. The fixture starts the server program
 * on a free loopback port, and each test points SMServer at it. A test adds a screen component to
 * a new GameObject, queues typed text and a button click, and plays frames until the request
 * coroutines finish. What the screen logged meanwhile is read from its static g_stringArray by
 * reflection, so it can be checked. Because the key sync test changes both the static prm_key and
 * the server's key, later tests run under that new key.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The key, the logs and the GUI record are static, shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs stubs/server as its own process, with its own prm_key, on a free loopback port.
public sealed class ServerFixture : IDisposable
{
  public readonly string url = "http://127.0.0.1:" + freePort() + "/";

  private readonly Process m_server;

  public ServerFixture()
  {
    m_server = Process.Start(new ProcessStartInfo("dotnet", new[] {Path.Combine(AppContext.BaseDirectory, "server.dll"), url}) {RedirectStandardOutput = true});
    // Waits for the server's first output line, "listening on …", so that no request goes out
    // before its listener has started.
    m_server.StandardOutput.ReadLine();
  }

  public static int freePort()
  {
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    listener.Start();
    // Port 0 lets the system pick an unused port. The listener is stopped at once so that the
    // server process can bind that port.
    int port = ((IPEndPoint) listener.LocalEndpoint).Port;
    listener.Stop();
    return port;
  }

  public void Dispose() => m_server.Kill();
}

public class ScreenTests : IClassFixture<ServerFixture>
{
  public ScreenTests(ServerFixture server)
  {
    SMServer.g_url = server.url;
    // Cleared so that a scene loaded by an earlier test cannot satisfy this test's assertions.
    SceneManager.loadedScene = null;
  }

  private static MonoBehaviour start(string screen)
  {
    MonoBehaviour component = new GameObject().AddComponent(typeof(SMAES).Assembly.GetType(screen, true));
    component.gameObject.play();
    return component;
  }

  // Types into text fields 0, 1, … and clicks the button, as the example does; gives back what
  // the screen logged meanwhile.
  private static string[] click(MonoBehaviour screen, string label, params string[] typed)
  {
    // Only entries past this count are returned, since the log is static and keeps earlier tests'
    // lines.
    ArrayList log = (ArrayList) screen.GetType().GetField("g_stringArray").GetValue(null);
    int before = log.Count;
    for (int field = 0; field < typed.Length; field++) GUILayout.queuedText[field] = typed[field];
    GUILayout.queuedClick = label;
    screen.gameObject.play();
    return log.Cast<string>().Skip(before).ToArray();
  }

  [Theory]
  [InlineData("example_get_js", "test Get URL", "GET result string from server: hello world", "hello world")]
  [InlineData("example_get_js2", "test Get URL", "GET result string from server: hello world", "hello world")]
  [InlineData("example_post_js", "test POST URL", "POST result string from server: a b, c&d, é", "a b", "c&d", "é")]
  [InlineData("example_post_js2", "test POST URL", "POST result string from server: a b, c&d, é", "a b", "c&d", "é")]
  public void RequestGivesTheServersDecryptedReply(string screen, string label, string result, params string[] typed)
  {
    string[] logged = click(start(screen), label, typed);
    // For "GET result string from server: hello world", the text after ": " is "hello world", so
    // the log must hold "result dec:[hello world]".
    Assert.Contains("result dec:[" + result.Substring(result.IndexOf(": ") + 2) + "]", logged);
    Assert.Equal(result, logged.Last());
  }

  [Theory]
  [InlineData("example_get_js")]
  [InlineData("example_get_js2")]
  [InlineData("example_post_js")]
  [InlineData("example_post_js2")]
  [InlineData("example_replace_prm_key")]
  public void GotoMainAndEscapeLoadSmmain(string screen)
  {
    MonoBehaviour component = start(screen);
    click(component, "goto Main");
    Assert.Equal("smmain", SceneManager.loadedScene);
    SceneManager.loadedScene = null;
    // The key counts only during the next frame, so the first frame of play sees Escape.
    Input.queuedKey = KeyCode.Escape;
    component.gameObject.play();
    Assert.Equal("smmain", SceneManager.loadedScene);
  }

  [Fact]
  public void KeySyncTakesTheServersNewKeyAndLaterRequestsStillDecrypt()
  {
    string old = SMAES.getKY();
    click(start("example_replace_prm_key"), "Request prm_key to server!");
    Assert.NotEqual(old, SMAES.getKY());
    Assert.Contains("Current prm_key(read-only): [0: " + SMAES.getKY() + "]", GUI.lines);
    // A GET still round-trips after both sides switched to the new key.
    Assert.Equal("GET result string from server: after", click(start("example_get_js"), "test Get URL", "after").Last());
  }

  [Fact]
  public void WithNoServerTheErrorIsLoggedTheReplyIsEmptyAndTheKeyStays()
  {
    // Nothing listens on a just-freed port, so the connection fails.
    SMServer.g_url = "http://127.0.0.1:" + ServerFixture.freePort() + "/";
    string[] logged = click(start("example_get_js"), "test Get URL");
    Assert.Contains(logged, line => line.StartsWith("Error = ") && line.Contains("url=" + SMServer.g_url));
    Assert.Equal("GET result string from server: ", logged.Last());
    string key = SMAES.getKY();
    Assert.Contains(click(start("example_replace_prm_key"), "Request prm_key to server!"), line => line.StartsWith("Error = "));
    Assert.Equal(key, SMAES.getKY());
  }

  [Fact]
  public void DecryptIfGivesBackPlainTextAndCipherTextOfAnotherKey()
  {
    SMAES aes = new SMAES();
    Assert.Equal("plain text", aes.DecryptIf("plain text"));
    string key = SMAES.getKY();
    string cipher = aes.Encrypt("secret");
    SMAES.setKY("another key");
    try
    {
      // Under another key the tag check fails, so the cipher text comes back unchanged. The key is
      // restored in the finally block because later tests share it.
      Assert.Equal(cipher, aes.DecryptIf(cipher));
    }
    finally
    {
      SMAES.setKY(key);
    }
  }

  [Fact]
  public void EncryptURLHidesTheQueryOfAURLThatHasOne()
  {
    Assert.Equal("http://server/page.php", SMUtil.encryptURL("http://server/page.php"));
    string url = SMUtil.encryptURL("http://server/page.php?returnval=secret");
    Assert.StartsWith("http://server/page.php?prm=", url);
    // The prm value was escaped with EscapeDataString, so it is unescaped before it is decrypted.
    Assert.Equal("returnval=secret", new SMAES().DecryptIf(Uri.UnescapeDataString(url.Substring(url.IndexOf('=') + 1))));
  }
}
