// The start: does the host's part that Unity would do. It registers the scenes, loads "Start Screen" and
// then reads commands from standard input, one a line, until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program {
	static void Main(string[] args) {
		Application.isMobilePlatform = args.Contains("--mobile");
		Scenes.Register();
		Application.LoadLevel("Start Screen");
		Engine.Frame();
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (word.FirstOrDefault()) {
			case null:
				break;
			case "wait":
				Engine.Run(Number(word[1]));
				break;
			case "axis":
				Input.SetAxis(word[1], Number(word[2]));
				break;
			case "hold":
				Input.Hold(word[1]);
				break;
			case "release":
				Input.Release(word[1]);
				break;
			case "press":
				Input.Press(word[1]);
				Engine.Frame();
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(word[1]), Number(word[2]), Number(word[3]));
				break;
			case "click":
				Click(string.Join(" ", word.Skip(1).Take(word.Length - 2)), word.Last());
				Engine.Frame();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>A UI button: the public method of the named object's script (a clone's "(Clone)" may be left out),
	/// or a debug button's public static method of the game's class of that name, such as Controller's.</summary>
	static void Click(string objectName, string method) {
		MonoBehaviour script = Engine.SceneObjects.Where(go => go.activeInHierarchy && (go.name == objectName || go.name == objectName + "(Clone)"))
			.SelectMany(go => go.GetComponents<MonoBehaviour>())
			.FirstOrDefault(b => b.GetType().GetMethod(method, Type.EmptyTypes) != null);
		MethodInfo debugButton = typeof(Controller).Assembly.GetType(objectName)?.GetMethod(method, BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
		if (script != null) {
			Engine.Click(script, method);
		} else if (debugButton != null) {
			debugButton.Invoke(null, null);
		} else {
			Console.WriteLine("no button " + method + " on " + objectName);
		}
	}

	static void Show() {
		foreach (GameObject go in Engine.SceneObjects.Where(go => go.activeInHierarchy)) {
			HealthScript health = go.GetComponent<HealthScript>();
			AudioSource audio = go.GetComponent<AudioSource>();
			Console.WriteLine("show: " + go.name + " " + go.transform.position + (health != null ? " hp " + health.hp : "") + (audio != null ? " mute " + audio.mute : ""));
		}
	}
}
