/*
 * Runs the same GET test screen as the SMwww version, but issues the request itself in a
 * coroutine. The button in OnGUI starts test_get, which logs the plain URL and encrypts it with
 * SMUtil.encryptURL. It then waits on a WWW request, runs the reply through SMAES.DecryptIf and
 * passes the outcome to result_get. Messages reach the static g_stringArray through showMsg, and
 * OnGUI lists that array in a scroll view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class example_get_js2 : MonoBehaviour
{
  private Vector2 m_scrollPosition;

  private string m_stringToReturn;

  [NonSerialized]
  public static UnityScript.Lang.Array g_stringArray = new UnityScript.Lang.Array();

  public example_get_js2()
  {
    m_stringToReturn = "Secure-HTTP-without-HTTPS !";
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

  public virtual void result_get(string result) => showDebugMsg(RuntimeServices.op_Addition("GET result string from server: ", result));

  /// <summary>
  /// Must be run through StartCoroutine, because an iterator's body does nothing until it is
  /// enumerated. The yield on the WWW object suspends it across frames until the transfer ends.
  /// </summary>
  public virtual IEnumerator test_get()
  {
    string url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(SMServer.getPath(), "test_get.php?returnval="), m_stringToReturn);
    showDebugMsg("==================================");
    // The logged URL is the plain one, because encryption happens only on the next step.
    showDebugMsg(RuntimeServices.op_Addition("GET request: ", url));
    url = SMUtil.encryptURL(url);
    WWW www = new WWW(url);
    // Execution resumes here on a later frame, after the request completes or fails.
    yield return www;
    SMDebug.Log("[Result from Server] begin -----------------");
    // Stays empty if the request fails, so result_get then reports an empty result.
    string msg = string.Empty;
    if (www.error != null)
    {
      SMDebug.Log(string.Format("Error = {0} url={1}", www.error, www.url));
    }
    else
    {
      SMAES aes = new SMAES();
      msg = aes.DecryptIf(www.text);
      // If DecryptIf returns the text unchanged, the reply is treated as not encrypted; any change
      // means it was decrypted, and both forms are logged.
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
    // Disposed once its text has been read into msg, so only msg is passed on.
    www.Dispose();
    SMDebug.Log("[Result from Server] end -----------------");
    result_get(msg);
  }

  public virtual void OnGUI()
  {
    GUI.Box(new Rect(25f, 25f, Screen.width - 50, Screen.height - 50), string.Empty);
    GUILayout.BeginArea(new Rect(50f, 50f, Screen.width - 100, Screen.height - 100));
    GUILayout.BeginVertical(new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.Label("Example(example_get_js2) : GET js example without SMwww class.", new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
    GUILayout.Label("Input Get parameter:", new GUILayoutOption[0]);
    m_stringToReturn = GUILayout.TextField(m_stringToReturn, 256, new UnityEngine.GUILayoutOption[0]);
    GUILayout.EndHorizontal();
    // Each click starts a new coroutine, so a click while a request is pending runs a second one
    // alongside it.
    if (GUILayout.Button("\ntest Get URL\n", new GUILayoutOption[0])) StartCoroutine(test_get());
    GUILayout.EndVertical();
    GUILayout.Label("(JS)SMAES Log --------------------------------", new GUILayoutOption[0]);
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

  public virtual void Main()
  {
  }
}
