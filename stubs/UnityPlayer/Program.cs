// The host's part (stands in for Unity's player): points the engine stand-in at the game's data,
// says which root components each scene holds (scenes are not written), loads the first scene and
// runs the player loop, driven by typed lines on standard input:
//   frames N          runs N frames
//   look              prints the scenes' visible labels, buttons and input fields by object name
//   click NAME        invokes that button
//   type NAME TEXT    fills that input field
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string FirstScene = "Splash";

	/// <summary>The root components of each scene in the build, one line a scene.</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		[FirstScene] = new[] { typeof(SplashScreen) },
		[ScreenId.COVER_PAGE] = new Type[0], // its controller, CoverPageController, is not written yet
	};

	/// <summary>Points the engine at the game's data folder and this scene table.</summary>
	public static void Setup(string persistentDataPath)
	{
		string root = AppContext.BaseDirectory;
		while (root != null && !File.Exists(Path.Combine(root, "Assembly-CSharp.csproj"))) root = Path.GetDirectoryName(root);
		UnityEngine.Application.dataPath = Path.Combine(root ?? ".", "src", "Assets");
		UnityEngine.Application.persistentDataPath = persistentDataPath;
		Engine.SceneRoots = name => Scenes.TryGetValue(name, out Type[] roots) ? roots : null;
	}

	public static void Main(string[] args)
	{
		Setup(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityPlayer"));
		Engine.Start(FirstScene);
		string line;
		while ((line = Console.ReadLine()) != null && !UnityEngine.Application.quitRequested)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0])
			{
				case "frames": Engine.Step(words.Length > 1 ? int.Parse(words[1]) : 1); break;
				case "look": Look(); break;
				case "click": Click(words.Length > 1 ? words[1] : ""); break;
				case "type": Type(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : ""); break;
				default: Console.WriteLine("? frames N | look | click NAME | type NAME TEXT"); break;
			}
		}
	}

	static void Look()
	{
		Console.WriteLine("scenes " + string.Join(", ", Engine.LoadedScenes));
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>()) Console.WriteLine("  label " + t.name + ": " + t.text);
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>()) Console.WriteLine("  input " + f.name + ": " + f.text);
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>()) Console.WriteLine("  button " + b.name);
		foreach (tk2dButton b in UnityEngine.Object.FindObjectsOfType<tk2dButton>()) Console.WriteLine("  button " + b.name);
	}

	static void Click(string name)
	{
		Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
		tk2dButton touchButton = UnityEngine.Object.FindObjectsOfType<tk2dButton>().FirstOrDefault(b => b.name == name);
		if (button != null) button.onClick.Invoke();
		else if (touchButton != null) touchButton.OnPointerClick(null);
		else Console.WriteLine("no button " + name);
	}

	static void Type(string name, string text)
	{
		InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.name == name);
		if (field == null) { Console.WriteLine("no input field " + name); return; }
		field.text = text;
	}
}
