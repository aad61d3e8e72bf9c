/*
 * Saves a high score and a coin balance, checks that PlayerPrefs does not hold them as plain
 * numbers, then reloads a new scene to read them back. Test parallelism is off because all tests
 * share static engine lists and one prefs file.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CodecTests
{
	private static Preferences Load()
	{
		Engine.Begin();
		Preferences prefs = new GameObject("Preferences").AddComponent<Preferences>();
		Engine.Load();
		Engine.Frame(0.1f);
		return prefs;
	}

	[Fact]
	public void HighScoreAndCoinsAreKeptEncryptedAndReadBackByANewPreferences()
	{
		Engine.Quit();
		File.Delete(PlayerPrefs.path);
		Preferences prefs = Load();
		prefs.SetHighScore(1234);
		prefs.SetCoinBalance(56);
		Assert.NotEqual("1234", PlayerPrefs.GetString("HighScore"));
		Assert.NotEqual("56", PlayerPrefs.GetString("CoinBalance"));

		prefs = Load();
		Assert.Equal(1234, prefs.GetHighScore());
		Assert.Equal(56, prefs.GetCoinBalance());
	}
}
