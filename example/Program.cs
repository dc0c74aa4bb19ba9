// The start: builds the scene as Unity would load it, then runs the game loop on typed commands
// from standard input, printing after each what the screen shows and where the player stands.
//   press NAME | hold NAME | release NAME   a button (Fire1, Fire2, Fire3, Submit, Cancel) or key (Backslash)
//   axis NAME VALUE                          Horizontal, Vertical, Mouse X, Mouse Y
//   click LABEL                              the active UI button with that label
//   wait SECONDS                             let the game run
//   quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Build(Content.Scene);
		Host.Run(1);
		Show();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = string.Join(" ", words.Skip(1));
			switch (words[0]) {
				case "quit": return;
				case "press": Host.Press(arg); Host.Frames(); break;
				case "hold": Host.Hold(arg); Host.Frames(); break;
				case "release": Host.Release(arg); Host.Frames(); break;
				case "axis": Host.Axis(string.Join(" ", words.Skip(1).SkipLast(1)), float.Parse(words.Last(), CultureInfo.InvariantCulture)); break;
				case "click": if (!Host.Click(arg)) Console.WriteLine("no button \"" + arg + "\""); Host.Frames(); break;
				case "wait": Host.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				default: Console.WriteLine("commands: press, hold, release NAME; axis NAME VALUE; click LABEL; wait SECONDS; quit"); continue;
			}
			Show();
		}
	}

	static void Show()
	{
		Console.WriteLine("screen: " + string.Join(" | ", Host.Shown().Where(s => s != "")));
		GameObject player = GameObject.FindWithTag("Player");
		Console.WriteLine("player: " + (player ? player.transform.position.ToString() : "none"));
	}
}
