// Stand-in for the Unity engine (UnityEngine.dll), not Unity itself: only the members that src/
// calls, plus the player loop that example/ and the tests drive. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
  public class MonoBehaviour
  {
    public GameObject gameObject { get; internal set; }

    // As in Unity, the coroutine runs at once up to its first yield.
    public void StartCoroutine(IEnumerator routine) => gameObject.run(routine);
  }

  public class GameObject
  {
    private List<MonoBehaviour> m_components = new List<MonoBehaviour>();

    private int m_started;

    private List<IEnumerator> m_routines = new List<IEnumerator>();

    public T AddComponent<T>() where T : MonoBehaviour => (T) AddComponent(typeof(T));

    public MonoBehaviour AddComponent(Type type)
    {
      MonoBehaviour component = (MonoBehaviour) Activator.CreateInstance(type);
      component.gameObject = this;
      m_components.Add(component);
      return component;
    }

    // Calls the named method on each component that has one.
    public void SendMessage(string methodName, object value) => call(m_components.ToArray(), methodName, value);

    private static void call(IEnumerable<MonoBehaviour> components, string methodName, params object[] args)
    {
      foreach (MonoBehaviour component in components) component.GetType().GetMethod(methodName)?.Invoke(component, args);
    }

    internal void run(IEnumerator routine)
    {
      if (routine.MoveNext()) m_routines.Add(routine);
    }

    /// <summary>
    /// One frame: Start once for each new component, then Update and OnGUI, then a step of each
    /// running coroutine that does not wait for an unfinished WWW.
    /// </summary>
    public virtual void frame()
    {
      MonoBehaviour[] components = m_components.ToArray();
      call(components[m_started..], "Start");
      m_started = components.Length;
      call(components, "Update");
      GUILayout.begin();
      call(components, "OnGUI");
      Input.queuedKey = null;
      foreach (IEnumerator routine in m_routines.ToArray())
      {
        if (!(routine.Current is WWW www && !www.isDone) && !routine.MoveNext()) m_routines.Remove(routine);
      }
    }

    // Plays frames until no coroutine runs, then one more, so that OnGUI shows what they logged.
    public virtual void play()
    {
      frame();
      while (m_routines.Count > 0)
      {
        Thread.Sleep(16);
        frame();
      }
      frame();
    }
  }

  public struct Vector2
  {
    public float x;

    public float y;
  }

  public struct Rect
  {
    public Rect(float x, float y, float width, float height) {}
  }

  public enum KeyCode { Escape }

  public static class Screen
  {
    public static int width = 1024;

    public static int height = 768;
  }

  public static class Input
  {
    // Released during the next frame only.
    public static KeyCode? queuedKey;

    public static bool GetKeyUp(KeyCode key) => queuedKey == key;
  }

  // Unity's console is the standard error here.
  public static class Debug
  {
    public static void Log(object message) => Console.Error.WriteLine(message);

    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
  }
}

namespace UnityEngine.SceneManagement
{
  public static class SceneManager
  {
    // The scene last asked for; the host ends on it.
    public static string loadedScene;

    public static void LoadScene(string sceneName) => loadedScene = sceneName;
  }
}
