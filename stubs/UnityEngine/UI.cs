// Stand-in for the Unity engine (not the engine itself): UI text that prints what it shows, the event
// system, and the social platforms namespace that the scripts import.
using System;

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>Prints the object's name and its new text whenever the text changes.</summary>
	public class Text : Graphic {
		string shown;

		public string text {
			get { return shown; }
			set {
				if (shown != value) {
					shown = value;
					Console.WriteLine("text: " + name + ": " + value);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current;

		void OnEnable() { current = this; }

		/// <summary>True in a frame in which the host clicked a UI button.</summary>
		public bool IsPointerOverGameObject() { return Engine.pointerOverUI; }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ISocialPlatform { }
}
