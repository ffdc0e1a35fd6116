/*
 * A Unity demo screen that shows the current SMAES key and lets the user request a new one from
 * the server. Start adds an SMKey component, registers this object with SMDebug under the method
 * name showDebugMsg, and logs the key. Update re-reads the key every frame. OnGUI draws the key
 * field, a sync button and the log. Escape or the bottom button loads the "smmain" scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class example_replace_prm_key : MonoBehaviour
{
    private Vector2 m_scrollPosition;

    private string m_text;

    private SMKey m_smkey;

    public example_replace_prm_key()
    {
        m_text = string.Empty;
    }

    [NonSerialized]
    public static UnityScript.Lang.Array g_stringArray = new UnityScript.Lang.Array();

    public virtual void showMsg(string msg)
    {
        g_stringArray.Add(msg);
    }

    public virtual void Start()
    {
        // The request button in OnGUI calls syncKey on this component.
        m_smkey = gameObject.AddComponent<SMKey>();
        SMDebug.registerReceiver(gameObject, "showDebugMsg");
        showDebugMsg("Start Secure HTTP without HTPS !");
        showDebugMsg(RuntimeServices.op_Addition("SMAES private key: ", SMAES.getKY()));
        m_text = SMAES.getKY();
    }

    public virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
        // Overwrites anything typed into the field each frame, so the field keeps showing the
        // key's latest value.
        m_text = SMAES.getKY();
    }

    public virtual void showDebugMsg(string msg)
    {
        showMsg(msg);
    }

    public virtual void OnGUI()
    {
        GUI.Box(new Rect(25f, 25f, Screen.width - 50, Screen.height - 50), string.Empty);
        GUILayout.BeginArea(new Rect(50f, 50f, Screen.width - 100, Screen.height - 100));

        GUILayout.BeginVertical();
        GUILayout.Label("-----------------------------------");
        GUILayout.Label("Example(replace_prm_key) : replace prm_key.");
        GUILayout.Label("-----------------------------------");

        GUILayout.BeginHorizontal();

        GUILayout.Label("Current prm_key(read-only): ");
        m_text = GUILayout.TextField(m_text, 256);

        GUILayout.EndHorizontal();

        if (GUILayout.Button("\nRequest prm_key to server!\n"))
            m_smkey.syncKey();
        GUILayout.EndVertical();
        GUILayout.Label("SMAES Log --------------------------------");

        m_scrollPosition =
            GUILayout.BeginScrollView(m_scrollPosition, GUILayout.Height(Screen.height - 400));
        foreach (string line in g_stringArray)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(line, GUILayout.Width(Screen.width - 150));
            GUILayout.EndHorizontal();
        }

        GUILayout.EndScrollView();

        GUILayout.Label(" ");
        if (GUILayout.Button("\ngoto Main\n"))
            UnityEngine.SceneManagement.SceneManager.LoadScene("smmain");
        GUILayout.EndArea();
    }

    public virtual void Main()
    {
    }
}
