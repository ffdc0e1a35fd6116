// The host's part of the Unity player, for trying a screen from a terminal: makes a GameObject,
// adds the screen class named by the first argument and plays it. After each typed line it plays
// frames until no coroutine runs and prints what OnGUI drew. Lines: "type N TEXT" (text field N,
// from 0), "click LABEL" (a button), "key Escape". Loading a scene prints its name and ends.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

GameObject screen = new GameObject();
screen.AddComponent(typeof(SMAES).Assembly.GetType(args[0], true));
for (string line = string.Empty; line != null; line = Console.ReadLine())
{
  string[] words = line.Split(' ', 3);
  if (words[0] == "type") GUILayout.queuedText[int.Parse(words[1])] = words.Length > 2 ? words[2] : string.Empty;
  else if (words[0] == "click") GUILayout.queuedClick = line.Substring(6);
  else if (words[0] == "key") Input.queuedKey = Enum.Parse<KeyCode>(words[1]);
  screen.play();
  if (SceneManager.loadedScene != null)
  {
    Console.WriteLine("LoadScene: " + SceneManager.loadedScene);
    return;
  }
  Console.WriteLine(string.Join(Environment.NewLine, GUI.lines) + Environment.NewLine);
}
