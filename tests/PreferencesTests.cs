/*
 * Checks that Preferences stores player records and reads them back after a relaunch: each test
 * opens the game with GameTests.Launch() and, where persistence matters, relaunches with
 * GameTests.Launch(false) before asserting.
 */
using UnityEngine;
using Xunit;

/// <summary>The player records that other scripts keep through Preferences, and the rules they rest on.</summary>
public class PreferencesTests
{
	[Fact]
	public void UpgradeTypeSetForABikeIsReadBackAlsoAfterARestart()
	{
		Preferences prefs = GameTests.Launch().prefs;
		prefs.SetCarUpgradeType(2, 3);
		Assert.Equal(3, prefs.GetCarUpgradeType(2));
		// A bike whose upgrade type was never set reads back as 0.
		Assert.Equal(0, prefs.GetCarUpgradeType(1));
		// This read comes after a relaunch, so it checks what was stored.
		Assert.Equal(3, GameTests.Launch(false).prefs.GetCarUpgradeType(2));
	}

	[Fact]
	public void RecordsAreKeptAfterARestartAndQuestsCompletedIsRaised()
	{
		Preferences prefs = GameTests.Launch().prefs;
		prefs.SetLastDaySpinned(12);
		prefs.SetTotalDistance(2.5f);
		prefs.SetTutorialFlag(1);
		prefs.SetTotalStars(7);
		int raised = 0;
		Preferences.OnAllQuestOverListener count = () => raised++;
		// The event is static, so the handler is removed before the relaunch to stop it counting
		// later raises.
		Preferences.onAllQuestOverListener += count;
		prefs.AllQuestsCompleted();
		Preferences.onAllQuestOverListener -= count;

		prefs = GameTests.Launch(false).prefs;
		Assert.Equal(1, raised);
		Assert.Equal(12, prefs.GetLastDaySpinned());
		Assert.Equal(2.5f, prefs.GetTotalDistance());
		// Setting the tutorial flag to 1 is expected to read back as false, with the
		// choose-controls flag true.
		Assert.False(prefs.GetTutorialFlag());
		Assert.True(prefs.GetChooseControlsFlag());
		Assert.Equal(7, prefs.GetTotalStars());
	}

	[Fact]
	public void DefaultsAreWrittenOnTheFirstLaunchOnly()
	{
		Preferences prefs = GameTests.Launch().prefs;
		prefs.SetMusicState(0);
		prefs.SetCoinBalance(9);
		prefs = GameTests.Launch(false).prefs;
		Assert.Equal(0, prefs.GetMusicState());
		Assert.Equal(9, prefs.GetCoinBalance());
	}

	[Fact]
	public void BusesOwnedIsNeverZero()
	{
		Preferences prefs = GameTests.Launch().prefs;
		Assert.Equal(1, prefs.GetNoOfBusOwned());
		// Zero is expected to read back as 1.
		prefs.SetNoOfBusesOwned(0);
		Assert.Equal(1, prefs.GetNoOfBusOwned());
		prefs.SetNoOfBusesOwned(3);
		Assert.Equal(3, prefs.GetNoOfBusOwned());
	}

	[Fact]
	public void PremiumIsFalseForAMissingOrUnknownValue()
	{
		Preferences prefs = GameTests.Launch().prefs;
		Assert.False(prefs.IsPremiumUser());
		// Any value other than "true" counts as not premium.
		prefs.SetUserPrevilage("maybe");
		Assert.False(prefs.IsPremiumUser());
		prefs.SetUserPrevilage("true");
		Assert.True(prefs.IsPremiumUser());
	}

	[Fact]
	public void StarsAreKeptPerLevelAndRoute()
	{
		Preferences prefs = GameTests.Launch().prefs;
		prefs.SetStars(2, 3, 5);
		Assert.Equal(5, prefs.GetStars(2, 3));
		// Swapping level and route reads a different, unset record, so argument order matters.
		Assert.Equal(0, prefs.GetStars(3, 2));
	}
}
