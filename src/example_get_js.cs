/*
 * Drives a test screen that sends a GET request through an SMwww component and lists the log lines
 * in a scrolling IMGUI panel. Start registers showDebugMsg with SMDebug, logs two startup lines
 * and attaches the SMwww component. The button in OnGUI calls test_get, which builds the URL from
 * the text field and hands it to SMwww with result_get named as the reply handler. Messages pass
 * from showDebugMsg to showMsg into the static g_stringArray, which OnGUI reads on every pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class example_get_js : MonoBehaviour
{
  /// <summary>
  /// Created in Start and used by test_get, so the button only works once Start has run.
  /// </summary>
  private SMwww m_www;

  private Vector2 m_scrollPosition;

  private string m_stringToReturn;

  /// <summary>
  /// Static, so every instance shares one log and its entries outlive scene loads; nothing shown
  /// removes entries.
  /// </summary>
  [NonSerialized]
  public static UnityScript.Lang.Array g_stringArray = new UnityScript.Lang.Array();

  public example_get_js()
  {
    m_stringToReturn = "Secure-HTTP-without-HTTPS !";
  }

  public virtual void showMsg(string msg)
  {
    g_stringArray.Add(msg);
  }

  public virtual void Start()
  {
    SMDebug.registerReceiver(gameObject, "showDebugMsg");
    showDebugMsg("Start Secure HTTP without HTPS !");
    // A non-empty key is logged as asterisks.
    showDebugMsg(RuntimeServices.op_Addition("SMAES private key: ", string.IsNullOrEmpty(SMAES.getKY()) ? SMAES.getKY() : "********"));
    m_www = gameObject.AddComponent<SMwww>();
  }

  public virtual void Update()
  {
    if (Input.GetKeyUp(KeyCode.Escape)) UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
  }

  public virtual void showDebugMsg(string msg)
  {
    showMsg(msg);
  }

  /// <summary>
  /// test_get names this method by string, so a rename must be matched there.
  /// </summary>
  public virtual void result_get(string result) => showDebugMsg(RuntimeServices.op_Addition("GET result string from server: ", result));

  public virtual void test_get()
  {
    // Example: with the default field text the result is SMServer.getPath() followed by
    // test_get.php?returnval=Secure-HTTP-without-HTTPS !, with the value appended as typed.
    string url = RuntimeServices.op_Addition(RuntimeServices.op_Addition(SMServer.getPath(), "test_get.php?returnval="), m_stringToReturn);
    showDebugMsg("==================================");
    showDebugMsg(RuntimeServices.op_Addition("GET request: ", url));
    m_www.getWWW(url, gameObject, "result_get");
  }

  public virtual void OnGUI()
  {
    GUI.Box(new Rect(25f, 25f, Screen.width - 50, Screen.height - 50), string.Empty);
    GUILayout.BeginArea(new Rect(50f, 50f, Screen.width - 100, Screen.height - 100));
    GUILayout.BeginVertical(new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.Label("Example(example_get_js) : GET js example with SMwww class.", new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
    GUILayout.Label("Input Get parameter:", new GUILayoutOption[0]);
    // Caps the text at 256 characters and writes it back on every pass, so test_get sees the
    // latest edit.
    m_stringToReturn = GUILayout.TextField(m_stringToReturn, 256, new UnityEngine.GUILayoutOption[0]);
    GUILayout.EndHorizontal();
    if (GUILayout.Button("\ntest Get URL\n", new GUILayoutOption[0])) test_get();
    GUILayout.EndVertical();
    GUILayout.Label("(JS)SMAES Log --------------------------------", new GUILayoutOption[0]);
    // The view is the screen height less 400 pixels tall, for example 680 pixels on a 1080-pixel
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
