// The stand-in's host: does what Unity's player does around the game's scripts. It builds scenes
// (Awake deferred until the scene is built), marks prefab assets, registers resources, sets
// serialized fields as the inspector would, runs frames, feeds input, clicks UI buttons, lists
// what the screen shows, and resets everything between runs. Nothing in src/ calls it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Reset()
	{
		Engine.generation++;
		Engine.frame = 0;
		Engine.deferring = false;
		Engine.loadedScene = -1;
		Engine.objects.Clear();
		Engine.pendingDestroy.Clear();
		Engine.coroutines.Clear();
		Engine.timers.Clear();
		Engine.held.Clear();
		Engine.down.Clear();
		Engine.up.Clear();
		Engine.axes.Clear();
		Engine.resources.Clear();
		Engine.log.Clear();
		UnityEngine.Random.source = new System.Random(1);
		PlayerPrefs.Reload();
	}

	/// <summary>Runs build, then wakes every object it made, as Unity loads a scene: fields first, then Awake.</summary>
	public static void Build(Action build)
	{
		Engine.deferring = true;
		try {
			build();
		}
		finally {
			Engine.deferring = false;
		}
		foreach (Behaviour b in Engine.All<Behaviour>()) Engine.Activate(b);
	}

	/// <summary>Marks a root object as a prefab asset: no messages, never found, no scene name.</summary>
	public static GameObject Asset(GameObject go)
	{
		go.asset = true;
		return go;
	}

	public static void Register(string name, UnityEngine.Object asset) => Engine.resources[name] = asset;

	/// <summary>Sets a serialized (possibly private) field, as the inspector would.</summary>
	public static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) {
				f.SetValue(target, value);
				return;
			}
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static void Frames(int count = 1)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	public static void Run(float seconds) => Frames((int)Math.Round(seconds / Engine.step));

	public static void Hold(string button)
	{
		Engine.held.Add(button);
		Engine.down.Add(button);
	}

	public static void Release(string button)
	{
		Engine.held.Remove(button);
		Engine.up.Add(button);
	}

	/// <summary>Down for one frame, then up.</summary>
	public static void Press(string button)
	{
		Hold(button);
		Frames();
		Release(button);
	}

	public static void Axis(string name, float value) => Engine.axes[name] = value;

	/// <summary>Clicks the active button whose label is the given text.</summary>
	public static bool Click(string label)
	{
		foreach (Button b in Engine.All<Button>()) {
			Text text = b.GetComponentInChildren<Text>();
			if (b.Alive && b.gameObject.activeInHierarchy && text && text.text == label) {
				b.onClick.Invoke();
				return true;
			}
		}
		return false;
	}

	/// <summary>What the screen shows: the active texts, and the fills of active filled images.</summary>
	public static List<string> Shown()
	{
		var lines = new List<string>();
		foreach (Behaviour b in Engine.All<Behaviour>()) {
			if (!b.Alive || !b.enabled || !b.gameObject.activeInHierarchy) continue;
			if (b is Text t) lines.Add(t.text);
			if (b is Image i && i.type == Image.Type.Filled) lines.Add(i.name + " fill " + i.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		}
		return lines;
	}

	public static IReadOnlyList<string> Log => Engine.log;

	public static int LoadedScene => Engine.loadedScene;
}
