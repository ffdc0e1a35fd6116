/*
 * Presents a POST test screen that sends three user-edited text fields to test_post.php through an
 * SMwww component and shows the log in a scroll view. Start registers showDebugMsg with SMDebug,
 * logs the startup lines and attaches the SMwww component that test_post needs. Pressing the
 * button builds an SMWWWForm from the three fields and passes it to postWWW, naming result_post as
 * the handler for the reply. Messages pass from showDebugMsg to showMsg into the static
 * g_stringArray, which OnGUI redraws on every pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class example_post_js : MonoBehaviour
{
  /// <summary>
  /// Set only in Start, so test_post relies on Start having run first.
  /// </summary>
  private SMwww m_www;

  private Vector2 m_scrollPosition;

  /// <summary>
  /// The three fields feed param1, param2 and param3 in that order; the constructor sets their
  /// defaults and OnGUI writes edits back.
  /// </summary>
  private string m_stringToReturn1;

  private string m_stringToReturn2;

  private string m_stringToReturn3;

  [NonSerialized]
  public static UnityScript.Lang.Array g_stringArray = new UnityScript.Lang.Array();

  public example_post_js()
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
  /// test_post passes this method's name as a string together with gameObject, so the two must stay
  /// in step.
  /// </summary>
  public virtual void result_post(string result) => showDebugMsg(RuntimeServices.op_Addition("POST result string from server: ", result));

  public virtual void test_post()
  {
    // The values travel in the form body, so the URL is only the server path plus the script name.
    string url = RuntimeServices.op_Addition(SMServer.getPath(), "test_post.php");
    showDebugMsg("==================================");
    showDebugMsg(RuntimeServices.op_Addition("POST request: ", url));
    SMWWWForm form = new SMWWWForm();
    // These keys are the names the server receives; renaming them changes the request.
    form.AddField("param1", m_stringToReturn1);
    form.AddField("param2", m_stringToReturn2);
    form.AddField("param3", m_stringToReturn3);
    m_www.postWWW(url, form, gameObject, "result_post");
  }

  public virtual void OnGUI()
  {
    GUI.Box(new Rect(25f, 25f, Screen.width - 50, Screen.height - 50), string.Empty);
    GUILayout.BeginArea(new Rect(50f, 50f, Screen.width - 100, Screen.height - 100));
    GUILayout.BeginVertical(new GUILayoutOption[0]);
    GUILayout.Label("-----------------------------------", new GUILayoutOption[0]);
    GUILayout.Label("Example(example_post_js) : POST js example with SMwww class.", new GUILayoutOption[0]);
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
    // The reply is reported later through result_post, not by this call.
    if (GUILayout.Button("\ntest POST URL\n", new GUILayoutOption[0])) test_post();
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
      GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
      // Labels are 150 pixels narrower than the screen, for example 1770 pixels on a
      // 1920-pixel-wide screen.
      GUILayout.Label(s.ToString(), GUILayout.Width(Screen.width - 150));
      GUILayout.EndHorizontal();
    }
    GUILayout.EndScrollView();
    GUILayout.Label(" ", new UnityEngine.GUILayoutOption[0]);
    if (GUILayout.Button("\ngoto Main\n", new GUILayoutOption[0])) UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
    GUILayout.EndArea();
  }

  public virtual void Main(){}
}
