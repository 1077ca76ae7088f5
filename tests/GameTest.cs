using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static singletons (Model, ModelGame, the engine's scene): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes in the engine stand-in, as the Play host does, with the save folder in a temporary one.</summary>
public abstract class GameTest : IDisposable {
	protected static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "shooter-tests-" + Environment.ProcessId);
	protected static string SaveFile { get { return Path.Combine(SaveFolder, "savedGame.txt"); } }
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	static GameTest() {
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
		Scenes.Register();
	}

	protected GameTest() {
		Time.timeScale = 1f;
		Application.isMobilePlatform = false;
		UnityEngine.Random.InitState(7);
		Input.SetAxis("Horizontal", 0);
		Input.SetAxis("Vertical", 0);
		Input.Release("Fire1");
		Model.instance.SetMuteMusic("", false);
		Model.instance.SetMuteSFX("", false);
		Controller.TestClearSavedData();
		Console.SetOut(output);
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Output { get { return output.ToString(); } }

	/// <summary>The scene that loaded last.</summary>
	protected string Scene { get { return Output.Split('\n').Last(line => line.StartsWith("scene: ")).Trim().Substring(7); } }

	/// <summary>Loads a level's scene through Controller.LoadLevel and runs its first frame.</summary>
	protected static void Level(uint level = 1) {
		Model.instance.level = level;
		Controller.LoadLevel(string.Empty);
		Engine.Frame();
		Engine.Frame();
	}

	protected static void Load(string scene) {
		Application.LoadLevel(scene);
		Engine.Frame();
		Engine.Frame();
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }

	protected static string Text(string name) { return Get<Text>(name).text; }

	protected static HealthScript Player { get { return Get<HealthScript>("Player"); } }

	protected static void Click(string name, string method) {
		Engine.Click(Array.Find(Find(name).GetComponents<MonoBehaviour>(), b => b.GetType().GetMethod(method) != null), method);
		Engine.Frame();
	}

	/// <summary>Runs frames until the condition holds, at most that many seconds; tells whether it held.</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds) {
		for (float t = 0; t < seconds; t += Engine.FrameTime) {
			if (condition()) {
				return true;
			}
			Engine.Frame();
		}
		return condition();
	}

	protected static void KillAllEnemies() {
		foreach (HealthScript enemy in Find("Enemies").GetComponentsInChildren<HealthScript>()) {
			enemy.Kill();
		}
	}

	/// <summary>Kills Enemy1 and brings its health pickup to the player at full health, which raises the shield.</summary>
	protected static void RaiseShield() {
		Get<HealthScript>("Enemy1").Kill();
		Engine.Frame();
		MoveTo(Find("Ammino(Clone)"), Find("Player"));
		Engine.Frame();
	}

	protected static void MoveTo(GameObject go, GameObject target) { go.transform.position = target.transform.position; }
}
