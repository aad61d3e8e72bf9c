/*
 * Drives the example Scene through Do, as a player would type commands, and asserts on the
 * returned text: the printed lines, then View's screen lines. Launch deletes the PlayerPrefs file
 * for a first launch, or keeps it to check what a relaunch reads. Counters attached to
 * GameManger's static events are removed again before the asserts, so later tests do not count
 * their own events twice.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each job played through the example's scene, as a player types it.</summary>
public class GameTests
{
	/// <summary>
	/// View's line for the main menu with all five buttons. Tests use StartsWith on it to check
	/// that nothing printed first and no other screen shows above it.
	/// </summary>
	private const string MainMenu = "MainMenu: [Play] | [Settings] | [MoreGames] | [FreeCoins] | [RateUs]\n";

	/// <summary>
	/// Quits any scene a previous test left running, so its scripts get OnDisable, before the prefs
	/// file is deleted and a new scene is built.
	/// </summary>
	public static Scene Launch(bool firstLaunch = true)
	{
		Engine.Quit();
		if (firstLaunch) File.Delete(PlayerPrefs.path);
		Scene scene = new Scene();
		scene.Start();
		return scene;
	}

	/// <summary>
	/// Play, then Select on the first bike, which costs 0, starts a run. After one frame the clock
	/// reads 01:59.
	/// </summary>
	private static Scene StartRun()
	{
		Scene scene = Launch();
		scene.Do("click Play");
		scene.Do("click Select");
		return scene;
	}

	[Fact]
	public void StartUpShowsTheMainMenuAloneAndWritesTheDefaults()
	{
		Engine.Quit();
		File.Delete(PlayerPrefs.path);
		Scene scene = new Scene();
		string seen = scene.Start();
		// Expected order on the first frame: the home float unit, then the interstitial shown at
		// start, then the main menu alone.
		Assert.Contains("[GreedyGame] float unit float-home shown\n[Ads] video shown\n" + MainMenu + "camera:", seen);
		Assert.All(scene.game.hud.scoreFeedbacks.Concat(scene.game.hud.extraTimeFeedbacks), f => Assert.False(f.activeSelf));
		Assert.True(GameManger.soundsOn);
		Preferences prefs = scene.prefs;
		// Defaults written on first launch, in this order: quality 1, coins 0, best score 0, music
		// 1, control type 0.
		Assert.Equal(new[] { 1, 0, 0, 1, 0 }, new[] { prefs.GetQualityType(), prefs.GetCoinBalance(), prefs.GetHighScore(), prefs.GetMusicState(), prefs.GetControlType() });
	}

	[Fact]
	public void BikeSelectionShowsOneBikeAtTheStagingPoseWithItsCostAndGoesBack()
	{
		Scene scene = Launch();
		// The first bike is free, so it shows Select and no Left button. The second costs 20 and
		// shows Unlock. The third costs 50 and shows no Right button. Only one Player object is
		// ever active at a time.
		Assert.Contains("BikeSelection: [Select] | [Right] | Coins: 0 | [FreeCoins]\ncamera: GarageCam | bike: Bike1(Clone) at (0, 0.5, -20)", scene.Do("click Play"));
		Assert.Contains("BikeSelection: [Unlock] | Cost: 20 | [Left] | [Right] | Coins: 0", scene.Do("click Right"));
		Assert.Contains("BikeSelection: [Unlock] | Cost: 50 | [Left] | Coins: 0 | [FreeCoins]\ncamera: GarageCam | bike: Bike3(Clone)", scene.Do("click Right"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.StartsWith(MainMenu, scene.Do("back"));
	}

	[Fact]
	public void UnlockTakesTheCostWhenTheCoinsCoverItAndIsKeptAfterARestart()
	{
		Scene scene = Launch();
		// Worked example: 25 coins buy the bike that costs 20, leaving 5. The bike that costs 50
		// then stays locked and the 5 coins are kept.
		scene.prefs.SetCoinBalance(25);
		scene.Do("click Play");
		scene.Do("click Right");
		Assert.Contains("BikeSelection: [Select] | [Left] | [Right] | Coins: 5", scene.Do("click Unlock"));
		scene.Do("click Right");
		Assert.Contains("BikeSelection: [Unlock] | Cost: 50 | [Left] | Coins: 5", scene.Do("click Unlock"));

		scene = Launch(false);
		Assert.Equal(5, scene.prefs.GetCoinBalance());
		Assert.True(scene.prefs.GetCarUnlockState(1));
		Assert.False(scene.prefs.GetCarUnlockState(2));
	}

	[Fact]
	public void SelectStartsARunWithFiveCoinsAtSpawnPointsAndRaisesTheStartEvent()
	{
		Scene scene = Launch();
		int starts = 0;
		GameManger.OnGameStartListener count = () => starts++;
		GameManger.onGameStartListener += count;
		scene.Do("click Play");
		string seen = scene.Do("click Select");
		GameManger.onGameStartListener -= count;

		Assert.Equal(1, starts);
		// The bike stands at the staging point and the camera is offset (0, 3, -6) from it. Five
		// coins are on the track.
		Assert.Contains("HUD: Clock: 01:59 | Score: 0 | LeftArrow | RightArrow | Brake | HandBrake\ncamera: MainCam at (0, 3.5, -26) | bike: Bike1(Clone) at (0, 0.5, -20) | coins on track: 5", seen);
		Vector3[] spawns = GameObject.FindGameObjectsWithTag("CurrencySpawn").Select(s => s.transform.position).ToArray();
		Vector3[] coins = Object.FindObjectsOfType<RingsControl>().Where(r => r.thisRingType == RingsControl.RingTypes.Currency).Select(r => r.transform.position).ToArray();
		// Distinct then Intersect counts the coin positions that are also spawn points, so all
		// five coins must sit on different spawn points.
		Assert.Equal(5, coins.Distinct().Intersect(spawns).Count());
	}

	[Fact]
	public void RingsGiveTimeScoreAndShrinkingFeedbacksCoinsCountAndOthersAreIgnored()
	{
		Scene scene = StartRun();
		// Worked example: a green ring turns 01:59 into 02:09 and 0 points into 20. One time bonus
		// and one score bonus show.
		Assert.Contains("HUD: Clock: 02:09 | Score: 20 | LeftArrow | RightArrow | Brake | HandBrake | TimeBonus: +10 secs | ScoreBonus: +20\n", scene.Do("ring green"));
		// By 2.5 seconds later, both bonus feedbacks have left the view.
		Assert.DoesNotContain("Bonus", scene.Do("wait 2.5"));

		string seen = scene.Do("coin");
		Assert.Contains("coins on track: 4", seen);
		Assert.DoesNotContain("Bonus", seen);
		// The rock has no Player tag, so the red ring hit with its Collider must leave the score
		// at 20.
		GameObject rock = new GameObject("Rock");
		scene.rings["red"].gameObject.SendMessage("OnTriggerEnter", rock.AddComponent<Collider>());
		Assert.Contains("Score: 20 |", scene.Do("wait 0.1"));
		// The clock runs out after 130 seconds, and back then closes the offer. The one coin
		// picked up is now in the saved balance.
		scene.Do("wait 130");
		scene.Do("back");
		Assert.Equal(1, scene.prefs.GetCoinBalance());
	}

	[Fact]
	public void ClockCountsDownAndOffersExtraTimeAtZero()
	{
		Scene scene = StartRun();
		int ends = 0;
		GameManger.OnGameStartListener count = () => ends++;
		GameManger.onGameEndListener += count;
		// 60 seconds take the clock from 01:59 to 00:59. The next 60 seconds reach zero, which
		// shows the extra-time offer and raises the end event exactly once.
		Assert.Contains("Clock: 00:59", scene.Do("wait 60"));
		string seen = scene.Do("wait 60");
		GameManger.onGameEndListener -= count;
		Assert.Contains("ExtraTime: [WatchVideo] | [Close]\n", seen);
		Assert.Equal(1, ends);
	}

	[Fact]
	public void ExtraTimeVideoGoesOnOnceAndCloseGoesToGameOver()
	{
		Scene scene = StartRun();
		scene.Do("wait 120");
		// The video reward of 30 seconds leaves 00:29 after its frame. When those run out, the
		// game goes straight to GameOver, because the offer is not repeated.
		string seen = scene.Do("click WatchVideo");
		Assert.Contains("[Ads] rewardedVideo shown", seen);
		Assert.Contains("HUD: Clock: 00:29", seen);
		Assert.Contains("GameOver:", scene.Do("wait 30"));

		scene.Do("click Restart");
		scene.Do("wait 120");
		Assert.Contains("GameOver: Score: 0", scene.Do("click Close"));
	}

	[Fact]
	public void GameOverSavesTheBestWhenBeatenAndRestartsOrGoesHome()
	{
		Scene scene = StartRun();
		// A blue ring scores 30. Waiting 140 seconds passes the 120-second limit plus the 15 bonus
		// seconds. Back then shows GameOver with 30 as the best score.
		scene.Do("ring blue");
		scene.Do("wait 140");
		Assert.Contains("GameOver: Score: 30 | Best: 30", scene.Do("back"));

		// The bike is moved away first to check that Restart puts it back at the staging point.
		scene.game.currBike.transform.position = new Vector3(4, 0, 300);
		Assert.Contains("HUD: Clock: 01:59 | Score: 0 |", scene.Do("click Restart"));
		Assert.Contains("bike: Bike1(Clone) at (0, 0.5, -20) | coins on track: 5", scene.View());
		scene.Do("wait 120");
		Assert.Contains("GameOver: Score: 0 | Best: 30", scene.Do("back"));
		string seen = scene.Do("click Home");
		Assert.Contains(MainMenu, seen);
		Assert.Contains("coins on track: 0", seen);
	}

	[Fact]
	public void PauseFreezesTheClockAndResumesRestartsOrGoesHome()
	{
		Scene scene = StartRun();
		int pauses = 0;
		GameManger.OnGameStartListener count = () => pauses++;
		GameManger.onGamePauseListener += count;
		// Back during a run raises the pause event once, shows an interstitial, then the Pause
		// screen. While paused, waiting does not move the clock.
		string seen = scene.Do("back");
		GameManger.onGamePauseListener -= count;
		Assert.Equal(1, pauses);
		Assert.Contains("[Ads] video shown\nPause: [Resume] | [Home] | [Restart]\n", seen);
		scene.Do("wait 60");
		Assert.Contains("HUD: Clock: 01:59", scene.Do("click Resume"));
		scene.Do("back");
		// Back on the Pause screen resumes the run, just as Resume does.
		Assert.Contains("HUD: Clock: 01:59", scene.Do("back"));

		scene.Do("wait 10");
		scene.Do("back");
		Assert.Contains("HUD: Clock: 01:59 | Score: 0", scene.Do("click Restart"));
		scene.Do("back");
		int ends = 0;
		GameManger.OnGameStartListener countEnd = () => ends++;
		GameManger.onGameEndListener += countEnd;
		// Home from the Pause screen raises the end event once, clears the coins, sets the time
		// scale back to 1 and ends the run.
		seen = scene.Do("click Home");
		GameManger.onGameEndListener -= countEnd;
		Assert.StartsWith(MainMenu, seen);
		Assert.Contains("coins on track: 0", seen);
		Assert.Equal(1, ends);
		Assert.Equal(1, Time.timeScale);
		Assert.False(scene.game.gameStart);
	}

	[Fact]
	public void SettingsShowTheSavedValuesAndTogglesFlipAndSaveThem()
	{
		Scene scene = Launch();
		// Gyro control replaces the four arrow buttons with the two gyro brakes in the HUD. Both
		// settings survive a relaunch.
		Assert.Contains("Settings: [ToggleSound] | Sound: Sound On | [ToggleControls] | Controls: Arrows\n", scene.Do("click Settings"));
		scene.Do("click ToggleSound");
		Assert.Contains("Sound: Sound Off | [ToggleControls] | Controls: Gyro\n", scene.Do("click ToggleControls"));
		Assert.StartsWith(MainMenu, scene.Do("back"));
		scene.Do("click Play");
		Assert.Contains("HUD: Clock: 01:59 | Score: 0 | GyroBrake | GyroHandBrake\n", scene.Do("click Select"));

		scene = Launch(false);
		Assert.Contains("Sound: Sound Off | [ToggleControls] | Controls: Gyro\n", scene.Do("click Settings"));
	}

	[Fact]
	public void FreeCoinsVideoAddsTwoCoinsAndShowsTheFloatingText()
	{
		Scene scene = Launch();
		string seen = scene.Do("click FreeCoins");
		// The reward adds 2 coins and the floating text appears after the menu. A second video,
		// watched from bike selection, brings the balance to 4.
		Assert.Contains("[Ads] rewardedVideo shown\n" + MainMenu + "FloatingText: +2 coins\n", seen);
		scene.Do("click Play");
		Assert.Contains("Coins: 4", scene.Do("click FreeCoins"));
	}

	[Fact]
	public void QuitDialogGoesBackOnNoAndSavesTheProgressOnYes()
	{
		Scene scene = Launch();
		// Back on the main menu removes the home float unit and opens the Quit dialog. No, or
		// back, returns to the menu.
		Assert.Contains("float unit float-home removed\nQuit: [Yes] | [No] | [CrossPromo]\n", scene.Do("back"));
		Assert.StartsWith(MainMenu, scene.Do("click No"));
		scene.Do("back");
		Assert.StartsWith(MainMenu, scene.Do("back"));
		scene.Do("back");
		// bikesState is still empty before Yes, so the progress is saved by Yes itself.
		Assert.Equal("", PlayerPrefs.GetString("bikesState"));
		Assert.Equal("The game has ended.\n", scene.Do("click Yes"));
		Assert.False(Engine.running);
		Assert.NotEqual("", PlayerPrefs.GetString("bikesState"));
	}

	[Fact]
	public void StoreLinksOpenTheStorePages()
	{
		Scene scene = Launch();
		// MoreGames, RateUs and CrossPromo each open a store page through Application.OpenURL,
		// which prints the address.
		Assert.Contains("opened https://play.google.com/store/apps/developer?id=Sample+Studio", scene.Do("click MoreGames"));
		Assert.Contains("opened market://details?id=com.welvedor.motocrosssimulator", scene.Do("click RateUs"));
		scene.Do("back");
		Assert.Contains("opened market://details?id=com.welvedor.mototrafficrider", scene.Do("click CrossPromo"));
	}

	[Fact]
	public void GoingToTheBackgroundSavesTheBikesThroughTheCodec()
	{
		Scene scene = Launch();
		scene.prefs.SetCarUnlockState(2, true);
		scene.Do("background");
		// The decrypted state has one character per bike slot: the first and third bikes are
		// unlocked, so their characters are 1.
		Assert.Equal("10100000", new EnDec().Decrypt(PlayerPrefs.GetString("bikesState"), "SALT_PLACEHOLDER"));
		Assert.True(Launch(false).prefs.GetCarUnlockState(2));
	}

	[Fact]
	public void BrandedTextureGoesOnTheRawImageOrTheFirstMaterialAndNoTextureKeepsTheOld()
	{
		Scene scene = Launch();
		Assert.Equal("billboard-unit", scene.billboard.GetComponent<RawImage>().texture.name);

		// The sign is built inactive and activated only after UnitId is set, so its scripts' Awake
		// and OnEnable see the id.
		GameObject sign = new GameObject("Sign");
		sign.SetActive(false);
		MeshRenderer mesh = sign.AddComponent<MeshRenderer>();
		ReplaceTexture replace = sign.AddComponent<ReplaceTexture>();
		replace.UnitId = "sign-unit";
		sign.SetActive(true);
		Assert.Equal("sign-unit", mesh.materials[0].mainTexture.name);
		// An empty unit id makes the callback receive no texture, and the material keeps the
		// texture it already had.
		replace.GetTexture("");
		Assert.Equal("sign-unit", mesh.materials[0].mainTexture.name);
	}

	[Fact]
	public void PoolHoldsInactiveCopiesAndHandsOutOneBikeAndTheCoins()
	{
		Scene scene = Launch();
		// The pool holds only inactive copies at first. Two GetBike calls leave only the latest
		// bike active. Filling every coin slot puts 5 coins on the track, and DisableCurrencies
		// takes them all off.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Contains("coins on track: 0", scene.View());
		scene.pool.GetBike(1);
		GameObject bike = scene.pool.GetBike(2);
		Assert.Equal(new[] { bike }, GameObject.FindGameObjectsWithTag("Player"));
		for (int i = 0; i < scene.pool.currenyPoolSize; i++) scene.pool.GetCurrency(i);
		Assert.Contains("coins on track: 5", scene.View());
		scene.pool.DisableCurrencies();
		Assert.Contains("coins on track: 0", scene.View());
	}
}
