using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Writes to the console and hands each message to the method that every receiver registered.
/// </summary>
[Serializable]
public class SMDebug
{
  private static List<KeyValuePair<GameObject, string>> g_receivers = new List<KeyValuePair<GameObject, string>>();

  public static void registerReceiver(GameObject receiver, string methodName) => g_receivers.Add(new KeyValuePair<GameObject, string>(receiver, methodName));

  public static void Log(string msg)
  {
    Debug.Log(msg);
    send(msg);
  }

  public static void LogWarning(string msg)
  {
    Debug.LogWarning(msg);
    send(msg);
  }

  private static void send(string msg)
  {
    foreach (KeyValuePair<GameObject, string> receiver in g_receivers) receiver.Key.SendMessage(receiver.Value, msg);
  }
}
