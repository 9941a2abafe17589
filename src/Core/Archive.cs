/*
 * Keeps the save as string pairs in one in-memory dictionary shared by every call. The typed
 * getters and setters convert with the invariant culture and give the default only for a missing
 * key. Load replaces every value from the encrypted file and Save writes them all back, so changes
 * live only in memory until Save. The parameterless Load and Save use FilePath, which must be set
 * first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Core {
	/// <summary>
	/// The save store: values are kept in memory and written to one file, encrypted with Crypto.
	/// Each line of the plain text is "key\tvalue"; a missing file loads as empty.
	/// </summary>
	public static class Archive {
		private static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static string FilePath { private get; set; }

		public static int GetInt (string key, int defaultValue) {
			string value;
			// A stored value that is not an integer, such as one set with SetString, throws here.
			return values.TryGetValue (key, out value) ? int.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt (string key, int value) {
			values [key] = value.ToString (CultureInfo.InvariantCulture);
		}

		public static bool GetBool (string key, bool defaultValue) {
			string value;
			// Any stored text other than "1" reads as false.
			return values.TryGetValue (key, out value) ? value == "1" : defaultValue;
		}

		public static void SetBool (string key, bool value) {
			values [key] = value ? "1" : "0";
		}

		public static float GetFloat (string key, float defaultValue) {
			string value;
			return values.TryGetValue (key, out value) ? float.Parse (value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat (string key, float value) {
			// "R" keeps enough digits that GetFloat gives back the same float.
			values [key] = value.ToString ("R", CultureInfo.InvariantCulture);
		}

		public static string GetString (string key, string defaultValue) {
			string value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		public static void DeleteAll () {
			values.Clear ();
		}

		public static void Load () {
			Load (FilePath);
		}

		public static void Load (string path) {
			values.Clear ();
			if (!File.Exists (path)) {
				return;
			}
			foreach (string line in Crypto.Decrypt (File.ReadAllText (path)).Split ('\n')) {
				int tab = line.IndexOf ('\t');
				// Skips lines without a tab or with an empty key, such as the empty piece after
				// the last line break; a repeated key keeps its last value.
				if (tab > 0) {
					values [line.Substring (0, tab)] = line.Substring (tab + 1);
				}
			}
		}

		public static void Save () {
			Save (FilePath);
		}

		public static void Save (string path) {
			var text = new StringBuilder ();
			foreach (KeyValuePair<string, string> pair in values) {
				text.Append (pair.Key).Append ('\t').Append (pair.Value).Append ('\n');
			}
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			File.WriteAllText (path, Crypto.Encrypt (text.ToString ()));
		}
	}
}
