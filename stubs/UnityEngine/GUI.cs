// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.dll), not Unity itself: each
// draw call of OnGUI is kept as a text line, and typed text and clicks are queued by the host.
using System.Collections.Generic;

namespace UnityEngine
{
  public class GUILayoutOption {}

  public static class GUI
  {
    // What the last OnGUI drew: a line for each control, one for each horizontal group.
    public static List<string> lines = new List<string>();

    public static void Box(Rect position, string text) {}
  }

  public static class GUILayout
  {
    // The label of the Button that returns true once.
    public static string queuedClick;

    // The text that TextField N (counted from 0 in each OnGUI) returns once.
    public static Dictionary<int, string> queuedText = new Dictionary<int, string>();

    private static int m_field;

    private static bool m_horizontal;

    internal static void begin()
    {
      GUI.lines.Clear();
      m_field = 0;
    }

    private static void draw(string control)
    {
      if (m_horizontal) GUI.lines[^1] = (GUI.lines[^1] + " " + control).Trim();
      else GUI.lines.Add(control);
    }

    public static void Label(string text, params GUILayoutOption[] options) => draw(text);

    public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
    {
      int field = m_field++;
      if (queuedText.Remove(field, out string typed)) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
      draw("[" + field + ": " + text + "]");
      return text;
    }

    public static bool Button(string text, params GUILayoutOption[] options)
    {
      text = text.Trim();
      draw("<" + text + ">");
      if (queuedClick != text) return false;
      queuedClick = null;
      return true;
    }

    public static void BeginHorizontal(params GUILayoutOption[] options)
    {
      GUI.lines.Add("");
      m_horizontal = true;
    }

    public static void EndHorizontal() => m_horizontal = false;

    public static void BeginVertical(params GUILayoutOption[] options) {}

    public static void EndVertical() {}

    public static void BeginArea(Rect screenRect) {}

    public static void EndArea() {}

    public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

    public static void EndScrollView() {}

    public static GUILayoutOption Width(float width) => new GUILayoutOption();

    public static GUILayoutOption Height(float height) => new GUILayoutOption();
  }
}
