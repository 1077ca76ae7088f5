// Saves and loads the Model's progress as a plain text file.
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace Saving {
	public static class SaveLoad {
		/// <summary>
		/// Kept in the persistent data folder.
		/// </summary>
		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "savedGame.txt"); }
		}

		public static void Save() {
			Model model = Model.instance;
			// Creates the folder if needed; an existing folder is left as it is.
			Directory.CreateDirectory(Application.persistentDataPath);
			// Writes four lines, e.g. "3", "14", "1,2,3" and "1,2" for level 3 of 14 with levels 1
			// to 3 unlocked and 1 and 2 beaten.
			File.WriteAllLines(FilePath, new string[] {
				model.level.ToString(),
				model.levelsTotal.ToString(),
				string.Join(",", model.levelsUnlocked),
				string.Join(",", model.levelsBeat)
			});
		}

		public static void Load() {
			if (!File.Exists(FilePath)) {
				// With no save file the model keeps its current values.
				return;
			}
			// Fewer than four lines throw IndexOutOfRangeException, and text that is not a number
			// throws FormatException from uint.Parse.
			string[] lines = File.ReadAllLines(FilePath);
			Model model = Model.instance;
			model.level = uint.Parse(lines[0]);
			model.levelsTotal = uint.Parse(lines[1]);
			model.levelsUnlocked = ParseList(lines[2]);
			model.levelsBeat = ParseList(lines[3]);
		}

		/// <summary>
		/// Deletes the save file and resets progress to level 1 of 14 with only level 1 unlocked;
		/// levelCurrentBaseNumber and initialized are not changed.
		/// </summary>
		public static void Clear() {
			if (File.Exists(FilePath)) {
				File.Delete(FilePath);
			}
			Model model = Model.instance;
			model.level = 1;
			model.levelsTotal = 14;
			model.levelsUnlocked = new List<uint> { 1 };
			model.levelsBeat = new List<uint>();
		}

		private static List<uint> ParseList(string line) {
			List<uint> list = new List<uint>();
			// Empty entries are skipped, so an empty line gives an empty list.
			foreach (string s in line.Split(',', System.StringSplitOptions.RemoveEmptyEntries)) {
				list.Add(uint.Parse(s));
			}
			return list;
		}
	}
}
