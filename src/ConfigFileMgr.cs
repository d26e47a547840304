using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Localised texts by key, read once from Strings.txt beside the game: one "key=text" a line,
/// with "{0}" where the caller formats a value in.
/// </summary>
public static class ConfigFileMgr
{
	static Dictionary<string, string> contents;

	/// <summary>The text for the key, or the key itself when the file has none.</summary>
	public static string GetContentByKey(string key)
	{
		if (contents == null)
		{
			contents = new Dictionary<string, string>();
			foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Strings.txt")))
			{
				int split = line.IndexOf('=');
				if (split > 0)
					contents[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		string content;
		return contents.TryGetValue(key, out content) ? content : key;
	}

	public static void SetTextContent(Text text, string key)
	{
		text.text = GetContentByKey(key);
	}

	/// <summary>Puts a message the caller has already built into the text.</summary>
	public static void SetShowMessageContent(Text text, string message, int n)
	{
		text.text = message;
	}
}
