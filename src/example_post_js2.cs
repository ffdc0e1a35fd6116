/*
 * Drives the POST test screen without SMwww, sending the three text fields itself from a
 * coroutine. The button in OnGUI starts test_post, which fills an SMWWWForm and posts form.form()
 * with WWW to test_post.php. When the reply arrives, it passes it through SMAES.DecryptIf and
 * hands the outcome to result_post. Error, decrypted and unencrypted outcomes are each logged
 * through SMDebug, and messages shown on screen reach the static g_stringArray through showMsg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class example_post_js2 : MonoBehaviour
{
  private Vector2 m_scrollPosition;

  /// <summary>
  /// The three fields feed param1, param2 and param3 in that order; the constructor sets defaults
  /// and OnGUI writes edits back.
  /// </summary>
  private string m_stringToReturn1;

  private string m_stringToReturn2;

  private string m_stringToReturn3;

  [NonSerialized]
  public static UnityScript.Lang.Array g_stringArray = new UnityScript.Lang.Array();

  public example_post_js2()
  {
    m_stringToReturn1 = "Secure HTTP without HTTPS!";
    m_stringToReturn2 = "How about playing exciting game?";
    m_stringToReturn3 = "Search 'PaintWars' in google store!";
  }

  public virtual void showMsg(string msg) => g_stringArray.Add(msg);

  public virtual void Start()
  {
    SMDebug.registerReceiver(gameObject, "showDebugMsg");
    showDebugMsg("Start Secure HTTP without HTPS !");
    // A non-empty key is logged as asterisks.
    showDebugMsg(RuntimeServices.op_Addition("SMAES private key: ", string.IsNullOrEmpty(SMAES.getKY()) ? SMAES.getKY() : "********"));
  }

  public virtual void Update()
  {
    if (Input.GetKeyUp(KeyCode.Escape)) UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
  }

  public virtual void showDebugMsg(string msg)
  {
    showMsg(msg);
  }

  public virtual void result_post(string result) => showDebugMsg(RuntimeServices.op_Addition("POST result string from server: ", result));

  /// <summary>
  /// Must be started with StartCoroutine, because the body runs only when enumerated. It suspends
  /// at the yield until the WWW transfer ends.
  /// </summary>
  public virtual IEnumerator test_post()
  {
    // Unlike the GET coroutine, the URL is sent as built and is not passed through
    // SMUtil.encryptURL; the values travel in the form.
    string url = RuntimeServices.op_Addition(SMServer.getPath(), "test_post.php");
    showDebugMsg("==================================");
    showDebugMsg(RuntimeServices.op_Addition("POST request: ", url));
    SMWWWForm form = new SMWWWForm();
    form.AddField("param1", m_stringToReturn1);
    form.AddField("param2", m_stringToReturn2);
    form.AddField("param3", m_stringToReturn3);
    // form.form() turns the SMWWWForm into the form data the WWW constructor takes, and supplying
    // form data makes this a POST.
    WWW www = new WWW(url, form.form());
    yield return www;
    SMDebug.Log("[Result from Server] begin -----------------");
    // Left empty on error, so result_post then reports an empty string.
    string msg = string.Empty;
    if (www.error != null)
    {
      SMDebug.Log(string.Format("Error = {0} url={1}", www.error, www.url));
    }
    else
    {
      SMAES aes = new SMAES();
      msg = aes.DecryptIf(www.text);
      // An unchanged string means DecryptIf left the reply as it was, and this is logged as a
      // warning that the reply was not encrypted.
      if (msg != www.text)
      {
        SMDebug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result enc:[", www.text), "]"));
        SMDebug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result dec:[", msg), "]"));
      }
      else
      {
        SMDebug.LogWarning(RuntimeServices.op_Addition(RuntimeServices.op_Addition("result NOT encrypted: [", www.text), "]"));
      }
    }
    // Freed after its error and text have been read; only msg goes on to result_post.
    www.Dispose();
    SMDebug.Log("[Result from Server] end -----------------");
    // Called last, after the transfer is disposed and the end marker is logged.
    result_post(msg);
  }

  public virtual void OnGUI()
  {
    GUI.Box(new Rect(25f, 25f, Screen.width - 50, Screen.height - 50), string.Empty);
    GUILayout.BeginArea(new Rect(50f, 50f, Screen.width - 100, Screen.height - 100));
    GUILayout.BeginVertical(new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.Label("Example(example_post_js2) : POST js example without SMwww class.", new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
    GUILayout.Label("Input POST parameter 1:", new GUILayoutOption[0]);
    m_stringToReturn1 = GUILayout.TextField(m_stringToReturn1, 256, new UnityEngine.GUILayoutOption[0]);
    GUILayout.EndHorizontal();
    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
    GUILayout.Label("Input POST parameter 2:", new GUILayoutOption[0]);
    m_stringToReturn2 = GUILayout.TextField(m_stringToReturn2, 256, new UnityEngine.GUILayoutOption[0]);
    GUILayout.EndHorizontal();
    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
    GUILayout.Label("Input POST parameter 3:", new GUILayoutOption[0]);
    m_stringToReturn3 = GUILayout.TextField(m_stringToReturn3, 256, new UnityEngine.GUILayoutOption[0]);
    GUILayout.EndHorizontal();
    // Each click starts a new coroutine; nothing here stops a second POST while one is still
    // pending.
    if (GUILayout.Button("\ntest POST URL\n", new GUILayoutOption[0])) StartCoroutine(test_post());
    GUILayout.EndVertical();
    GUILayout.Label("(JS)SMAES Log --------------------------------", new GUILayoutOption[0]);
    // The view height is the screen height less 400 pixels, for example 280 pixels on a 680-pixel
    // screen.
    m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(Screen.height - 400));
    IEnumerator e = UnityRuntimeServices.GetEnumerator(g_stringArray);
    while (e.MoveNext())
    {
      object s = e.Current;
      UnityRuntimeServices.Update(e, s);
      GUILayout.BeginHorizontal(new GUILayoutOption[0]);
      GUILayout.Label(s.ToString(), GUILayout.Width(Screen.width - 150));
      GUILayout.EndHorizontal();
    }
    GUILayout.EndScrollView();
    GUILayout.Label(" ", new GUILayoutOption[0]);
    if (GUILayout.Button("\ngoto Main\n", new GUILayoutOption[0])) UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
    GUILayout.EndArea();
  }

  public virtual void Main(){}
}
