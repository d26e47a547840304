// The console host: the stand-in for the Unity player. It registers the scenes, loads AdScene,
// then runs the typed commands, one a line, until end of input or Application.Quit.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads commands from standard input and drives frames, input state and scene queries through
/// PlayerLoop, Input and SceneManager, with every command passing through Run.
/// </summary>
public static class Host
{
	/// <summary>
	/// A relative path, so the preferences file lives in the working directory the host is started
	/// from.
	/// </summary>
	public const string PrefsFile = "playerprefs.txt";

	static void Main()
	{
		// Loaded before Start so that values saved on an earlier run are already in memory when
		// the first scene's scripts read them.
		PlayerPrefs.UseFile(PrefsFile);
		Start();
		string line;
		// The quit flag is checked before each read, so a command that leads a script to call
		// Application.Quit ends the loop without consuming further input.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			// A script's exception is printed where the engine calls it; here, a command that can't be read.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		// Unity saves the preferences when the player quits.
		PlayerPrefs.Save();
	}

	public static void Start()
	{
		Scenes.Register();
		PlayerLoop.Boot("AdScene");
	}

	/// <summary>Runs one typed command.</summary>
	public static void Run(string line)
	{
		// Splits once: for "type hello world" the command is "type" and rest keeps "hello world"
		// with its space; a blank line gives an empty command, which does nothing.
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "": break;
			case "frames": Frames(int.Parse(rest)); break;
			case "click": Click(rest); break;
			// The key is held through one frame and released before the next, so a script sees the
			// press in one frame and the release in the following one.
			case "press":
				Input.SetKey(Key(rest), true);
				Frames(1);
				Input.SetKey(Key(rest), false);
				Frames(1);
				break;
			case "hold": Input.SetKey(Key(rest), true); break;
			case "release": Input.SetKey(Key(rest), false); break;
			case "touch": Input.SetMouse(true, float.Parse(rest)); break;
			case "untouch": Input.SetMouse(false, Input.mousePosition.x); break;
			case "type":
				foreach (InputField field in Active<InputField>()) field.text = rest;
				break;
			case "show": Show(); break;
			default: throw new ArgumentException("commands: frames N, click Script.Method [int], press KEY, hold KEY, release KEY, touch X, untouch, type TEXT, show");
		}
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Application.quitRequested; i++) PlayerLoop.Frame();
	}

	/// <summary>
	/// Case-insensitive, so "escape" and "Escape" both give KeyCode.Escape; an unknown name throws
	/// and Main prints the message.
	/// </summary>
	static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

	/// <summary>A UI button's call: the named method of the named script in a loaded scene, made in the next frame.</summary>
	static void Click(string target)
	{
		// Splits "MenuManager.Play 2" into the script name, the method name and the integer
		// argument "2".
		string[] parts = target.Split(new[] { '.', ' ' }, 3);
		foreach (MonoBehaviour script in Active<MonoBehaviour>())
		{
			// Matches the exact runtime type name, and only the first active match in scene order
			// is clicked.
			if (script.GetType().Name != parts[0]) continue;
			MethodInfo method = script.GetType().GetMethod(parts[1]) ?? throw new ArgumentException("no " + target);
			// Without an integer each parameter receives null, which reflection passes as the
			// default for value-type parameters.
			object[] args = parts.Length > 2 ? new object[] { int.Parse(parts[2]) } : new object[method.GetParameters().Length];
			// The call is queued, and the single frame that follows is where it runs.
			PlayerLoop.Click(() => method.Invoke(script, args));
			Frames(1);
			return;
		}
		throw new ArgumentException("no " + parts[0] + " in the loaded scenes");
	}

	public static List<T> Active<T>() where T : Component
	{
		var list = new List<T>();
		for (int i = 0; i < SceneManager.sceneCount; i++)
			foreach (GameObject root in SceneManager.GetSceneAt(i).GetRootGameObjects())
				Collect(root.transform, list);
		return list;
	}

	static void Collect<T>(Transform t, List<T> list) where T : Component
	{
		// A hidden object drops its whole subtree, matching activeInHierarchy; disabled components
		// on shown objects are still collected.
		if (!t.gameObject.activeSelf) return;
		list.AddRange(t.GetComponents<T>());
		for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), list);
	}

	static void Show()
	{
		var names = new List<string>();
		for (int i = 0; i < SceneManager.sceneCount; i++) names.Add(SceneManager.GetSceneAt(i).name);
		Console.WriteLine("scenes: " + string.Join(", ", names));
		foreach (Text text in Active<Text>())
			Console.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", " | "));
		foreach (Image image in Active<Image>())
			if (!image.color.Equals(Color.white)) Console.WriteLine(image.gameObject.name + ": image " + image.color);
		foreach (InputField field in Active<InputField>())
			Console.WriteLine(field.gameObject.name + ": [" + field.text + "]");
		foreach (SpriteRenderer sprite in Active<SpriteRenderer>())
			Console.WriteLine(sprite.gameObject.name + " at " + (Vector2)sprite.transform.position + (sprite.color.Equals(Color.white) ? "" : " " + sprite.color));
		foreach (LineRenderer line in Active<LineRenderer>())
			Console.WriteLine(line.gameObject.name + " from " + (Vector2)line.positions[0] + " to " + (Vector2)line.positions[1]);
	}
}
