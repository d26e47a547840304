/*
 * Scans every script under src for string-literal keys given to SetTextContent or GetContentByKey.
 * It asserts that each key resolves to text other than the key itself, more than 100 keys in all.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class StringsTests : GameTest
{
	[Fact]
	public void EveryKeyTheScriptsNameHasAText()
	{
		int keys = 0;
		foreach (string file in Directory.GetFiles(RepoFile("src"), "*.cs"))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), @"(SetTextContent\([^;]*?|GetContentByKey\()\s*""(\w+)"""))
			{
				string key = m.Groups[2].Value;
				Assert.NotEqual(key, ConfigFileMgr.GetContentByKey(key));
				keys++;
			}
		Assert.True(keys > 100);
		Assert.Contains("{0}", ConfigFileMgr.GetContentByKey("ShowMessageEarnCoin"));
	}
}
