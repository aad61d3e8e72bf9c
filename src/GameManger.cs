using System;
using System.Collections.Generic;
using GreedyGame.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Central controller for screens, timer, rewards and ads. It shows one UI screen at a time and
/// tracks it in currScreen, so the back key and button handling can dispatch on that value.
/// </summary>
public class GameManger : MonoBehaviour {

	public GameSettings gameSettings;
	public UIScreens allScreens;
	public MainMenuElements mainMenu;
	public BikeSelectionElements bikeSeletionSceen;
	public HUDElements hud;
	public PauseScreenElements pauseScreen;
	public GOSElements gameOverScreen;
	public SettingsScreenElements settingsScreen;
	public ExtraTimeScreenElements extraTimeScreen;
	public QuitScreenElements quitScreen;
	public MiscGameobjects miscObjects;

	[HideInInspector]
	public bool gameStart; //Indicates that the game is in play
	private float timeSinceGameStart = 0; //time keeper
	private float timeLeftForGameOver; //time keeper
	private float currentGameplayTime; //Keeps track of time left

	private GameObject currScreen; //Keeps track of current UI screen
	private GameObject previousScreen; //Keeps track of previous UI screen

	public static float gyroSensitivity = 1.5f; //used to tweak sensitivity
	public GameObject currBike; //Current bike
	private Preferences prefs; //Preference manager
	private PoolManager pooler; //Used for object pooling
	private AdsManager ads; //Ads manager
	private int currBikeIndex;
	private bool askExtraTime = true;
	public static bool soundsOn;
	private int coinsCollected = 0;
	public int Score = 0;
	private int currFeedback;
	private System.Random rand;
	private GameObject[] currencySpawns;
	private List<int> argList;

	public delegate void OnGameStartListener();
	/// <summary>
	/// Called whenever the game starts
	/// </summary>
	public static event OnGameStartListener onGameStartListener;

	/// <summary>
	/// Everything here is skipped when nothing subscribes to onGameStartListener. The timer and
	/// rewards then never reset, and gameStart stays false.
	/// </summary>
	private void GameStartListener(){
		if (onGameStartListener != null) {
			//Request ad
			Persistent<AdsManager>.Instance.RequestInterstitial();
			//Fetch the float for 'During gameplay'
			GreedyGameAgent.Instance.fetchFloatUnit (gameSettings.hudFloatID);

			// A pause sets timeScale to 0, and restarting from the pause screen reaches here
			// without ResumeGame, so time has to be restored here.
			Time.timeScale = 1; //Resume game
			//Set initial conditions
			Score = 0;
			coinsCollected = 0;
			currFeedback = 0;
			gameStart = true;
			askExtraTime = true;
			timeSinceGameStart = 0;
			// Both fields hold the full limit. Update computes the time left as
			// currentGameplayTime - timeSinceGameStart, so with a TimeLimit of 120 the clock shows
			// 02:00 at the start.
			timeLeftForGameOver = gameSettings.TimeLimit;
			currentGameplayTime = timeLeftForGameOver;

			//Disable garage camera(Default camera to be disabled)
			miscObjects.garageCam.SetActive (false);
			//Random spawning
			argList = shuffleListOfArgs (argList);
			// Five is hard-coded. The pool must hold at least five currencies, which matches the
			// default currenyPoolSize.
			for(int i=0;i<5;i++){
				GameObject currency = pooler.GetCurrency(i);
				currency.SetActive (true);
				currency.transform.position = currencySpawns [argList[i]].transform.position;
			}
			//Send off the event to denote that the game has started
			onGameStartListener ();
		}
	}
	/// <summary>
	/// Shuffle function that shuffles the elements
	/// </summary>
	/// <returns>The list of spawning points.</returns>
	/// <param name="list">List.</param>
	public List<int> shuffleListOfArgs(List<int> list){
		System.Random random = new System.Random ();
		int n = list.Count;
		for (int i = 0; i < n; i++) {
			// NextDouble is below 1, so r stays at most n-1. For example, with i=3 and n=10, r
			// ranges over 3..9.
			int r = i + (int)(random.NextDouble () * (n - i));
			int t = list [r];
			list [r] = list [i];
			list [i] = t;
		}
		return list;
	}

	private void Awake(){
		//Initialize them here
		pooler = GetComponent<PoolManager> ();
		prefs = GetComponent<Preferences> ();
		ads = GetComponent<AdsManager> ();

		//This will be done to ensure that other controls like home and back buttons 
		//Can be used to pause the game and prevent the phone to sleep
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Called whenever game ends
	/// </summary>
	public static event OnGameStartListener onGameEndListener;

	private void GameEndListener(){
		if (onGameEndListener != null) {
			onGameEndListener ();
		}
	}

	/// <summary>
	/// Called whenever game is paused
	/// </summary>
	public static event OnGameStartListener onGamePauseListener;

	private void GamePauseListener(){
		if (onGamePauseListener != null) {
			onGamePauseListener ();
		}
	}

	/// <summary>
	/// Called whenever game is resumed after being paused
	/// </summary>
	public static event OnGameStartListener onGameResumeListener;

	private void GameResumeListener(){
		if (onGameResumeListener != null) {
			onGameResumeListener ();
		}
	}

	#region Game State Management
		
	/// <summary>
	/// argList is built here as 0..9 and then reused and reshuffled on every game start.
	/// </summary>
	void Start () {
		rand = new System.Random ();
		argList = new List<int> ();
		for (int i = 0; i < 10; i++) {
			argList.Add (i);
		}

		//Deactivate non essential screens
		miscObjects.garageCam.SetActive (false);
		allScreens.HUD.SetActive (false);
		allScreens.GameOverScreen.SetActive (false);
		allScreens.SettingsScreen.SetActive (false);
		allScreens.getExtraTimeScreen.SetActive (false);
		allScreens.BikeSelectionScreen.SetActive (false);
		allScreens.PauseScreen.SetActive (false);
		allScreens.quitScreen.SetActive (false);
		//Activate main menu to initialize the game
		allScreens.MainMenu.SetActive (true);

		//Fetch the float for main menu
		GreedyGameAgent.Instance.fetchFloatUnit (gameSettings.homeGreedyFloatID);

		//Get current screen & previous screen
		currScreen = allScreens.MainMenu;
		previousScreen = allScreens.MainMenu;

		//Initialize all game conditions
		gameStart = false;
		timeSinceGameStart = 0;
		currBikeIndex = 0;

		//Set default time limit
		timeLeftForGameOver = gameSettings.TimeLimit;
		currentGameplayTime = timeLeftForGameOver;

		//Hide score feedback and time feedback
		for (int i = 0; i < 3; i++) {
			DeactivateFeedbacks (i);
		}

		//Check if this was the user given instruction, if so follow it or else set to default values
		if (prefs.GetMusicState () == 1) {
			soundsOn = true;
		} else {
			soundsOn = false;
		}

		// Spawn points are only collected once, so objects with the CurrencySpawn tag added later
		// are never used.
		currencySpawns = GameObject.FindGameObjectsWithTag ("CurrencySpawn");
		//Interstitial
		Persistent<AdsManager>.Instance.ShowInterstitial();
	}

	private void DeactivateFeedbacks(int i){
		hud.scoreFeedbacks [i].SetActive (false);
		hud.extraTimeFeedbacks [i].SetActive (false);
	}

	#endregion

	#region GamePlay Logic and Event Management

	/// <summary>
	/// The handlers are paired with the removals in OnDisable, so a disabled manager gets no ring
	/// or ad callbacks.
	/// </summary>
	void OnEnable(){
		//On ring enter
		RingsControl.onRingEnterListener += RingEnterReward;
		//Give time reward for video ad
		AdsManager.onVideoCompleteListener += GiveExtraTime;
		//Instead of giving time limit, we give currency
		AdsManager.onGiveFreeCoinsListener += CreditCurrency;
	}

	void OnDisable(){
		RingsControl.onRingEnterListener -= RingEnterReward;
		AdsManager.onVideoCompleteListener -= GiveExtraTime;
		AdsManager.onGiveFreeCoinsListener -= CreditCurrency;
	}
	#region Ring Enter Event Handling
	/// <summary>
	/// Ring bonuses are added by lowering the elapsed time. A 5-second bonus with 10 seconds left
	/// gives 15 seconds left. Any ring type other than red, green or blue counts as one collected
	/// coin and shows no feedback.
	/// </summary>
	private void RingEnterReward(RingsControl.RingTypes ringType){
		//FeedbackControls script has been utilized to display the messages properly
		if (currFeedback == 2) {
			currFeedback = 0;
		} else {
			currFeedback++;
		}
		if (ringType == RingsControl.RingTypes.Red) {
			timeSinceGameStart -= gameSettings.redRingBonus;
			Score += gameSettings.redRingScoreBonus;
			hud.scoreCounter.text = Score.ToString ();
			hud.extraTimeFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.redRingBonus + " secs";
			hud.scoreFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.redRingScoreBonus;
			StartCoroutine (hud.extraTimeFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
			StartCoroutine (hud.scoreFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
		} else if (ringType == RingsControl.RingTypes.Green) {
			timeSinceGameStart -= gameSettings.greenRingBonus;
			Score += gameSettings.greenRingScoreBonus;
			hud.scoreCounter.text = Score.ToString ();
			hud.extraTimeFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.greenRingBonus + " secs";
			hud.scoreFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.greenRingScoreBonus;
			StartCoroutine (hud.extraTimeFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
			StartCoroutine (hud.scoreFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
		} else if (ringType == RingsControl.RingTypes.Blue) {
			timeSinceGameStart -= gameSettings.blueRingBonus;
			Score += gameSettings.blueRingScoreBonus;
			hud.scoreCounter.text = Score.ToString ();
			hud.extraTimeFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.blueRingBonus + " secs";
			hud.scoreFeedbacks [currFeedback].GetComponent<Text> ().text = "+" + gameSettings.blueRingScoreBonus;
			StartCoroutine (hud.extraTimeFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
			StartCoroutine (hud.scoreFeedbacks[currFeedback].GetComponent<FeedbackControls> ().DisplayFeedback ());
		}else{
			coinsCollected ++;
		}
	}
	#endregion

	#region Click Event Handling
	/// <summary>
	/// Listener that receives ui interactions from UI buttons
	/// </summary>
	/// <param name="go">Go.</param>
	public void ButtonClickListener(GameObject go){
		if (go == mainMenu.playButton) {
			allScreens.MainMenu.SetActive (false); //Main menu should be deactivated
			miscObjects.garageCam.SetActive (true);
			GetBikeSelectionScreen ();
			// currScreen changes before the float unit is removed, so that the back key afterwards
			// goes from bike selection to the main menu.
			currScreen = allScreens.BikeSelectionScreen; //Do this at 'start of the switch', 
														 //Otherwise it'll lead to wrong assignment
			GreedyGameAgent.Instance.removeCurrentFloatUnit ();
		}
		if (go == mainMenu.settingsButton) {
			allScreens.MainMenu.SetActive (false); //Main menu should be deactivated
			currScreen = allScreens.SettingsScreen;
			GreedyGameAgent.Instance.removeCurrentFloatUnit ();
			GetSettingsScreen ();
		}
		if (go == mainMenu.getFreeCoinsButton) {
			ads.reasonForAd = AdsManager.VideoAdsReason.freeCoins;
			ads.ShowRewardedAd ();
		}
		if (go == bikeSeletionSceen.getFreeCoinsButton) {
			ads.reasonForAd = AdsManager.VideoAdsReason.freeCoins;
			ads.ShowRewardedAd ();
		}
		if (go == mainMenu.moreGamesButton) {
			//Click action
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
		}
		if (go == gameOverScreen.restartButton) {
			RestartGame ();
		}
		if (go == settingsScreen.soundToggleButton) {
			if (soundsOn) {
				//Music is currently on,so set it off
				prefs.SetMusicState (0);							//Set preferences
				soundsOn = false;									//Local variable representation
				settingsScreen.soundValue.text = "Sound Off";	//Set accordingly
			} else {
				//Music is currently off,so set it on
				prefs.SetMusicState (1);							//Set preferences
				soundsOn = true;									//Local variable representation
				settingsScreen.soundValue.text = "Sound On";	//Set accordingly
			}
		}
		if (go == settingsScreen.controlsToggleButton) {
			if (prefs.GetControlType () == 0) {
				prefs.SetControlType (1);						//Set prefs
				settingsScreen.controlsValue.text = "Gyro";	//Change text
			} else {
				prefs.SetControlType (0);
				settingsScreen.controlsValue.text = "Arrows";
			}
		}

		// Index bounds rely on UpdateBikeSelectionScreen hiding the arrow at each end. Nothing
		// here clamps currBikeIndex.
		if (go == bikeSeletionSceen.rightSelectionButton) {
			//Scroll right
			currBikeIndex++;
			UpdateBikeSelectionScreen (currBikeIndex);
		}
		if (go == bikeSeletionSceen.leftSelectionButton) {
			//Scroll left
			currBikeIndex--;
			UpdateBikeSelectionScreen (currBikeIndex);
		}
		if (go == bikeSeletionSceen.SelectButton) {
			//Bike has been selected

			//Set camera to target selected bike
			miscObjects.MainCam.GetComponent<BikeCamera>().target = currBike.transform;

			allScreens.HUD.SetActive (true);							//Activate the HUD
			allScreens.BikeSelectionScreen.SetActive(false);			//Deactivate the Bike Selection Screen

			hud.scoreCounter.text = Score.ToString ();				//Set the score to start with
			currScreen = allScreens.HUD;							//Set current screen
			// GameStartListener runs before SetHUD. SetHUD only toggles HUD children, so the HUD
			// must already be active.
			GameStartListener();									//Call start listener
			SetHUD();												//Make necessary UI changes 
																	//>>>Keep in mind that these things have
																	//to be done after activation of the HUD
		}
		if (go == bikeSeletionSceen.UnlockButton) {
			//Unlock the bike on display when the balance covers its cost
			int balance = prefs.GetCoinBalance ();
			if (balance >= gameSettings.bikeCosts [currBikeIndex]) {
				prefs.SetCoinBalance (balance - gameSettings.bikeCosts [currBikeIndex]);
				prefs.SetCarUnlockState (currBikeIndex, true);
				UpdateBikeSelectionScreen (currBikeIndex);
			}
		}
		if (go == pauseScreen.ResumeButton) {
			//Return the game to normal time scale
			ResumeGame();
		}
		if (go == extraTimeScreen.watchVideoButton) {
			ads.reasonForAd = AdsManager.VideoAdsReason.saveMe; //Watch a video add for extra time
			ads.ShowRewardedAd ();
		}
		if (go == extraTimeScreen.closeButton) {
			BackButtonListener ();
		}
		if (go == gameOverScreen.homeButton) {
			HomeButtonClicked ();
		}

		//Pause Screen
		if (go == pauseScreen.HomeButton) {
			allScreens.PauseScreen.SetActive (false);						//Set windows
			allScreens.MainMenu.SetActive (true);

			currScreen = allScreens.MainMenu;						//Set current screen
			//The run ends here: time runs again and the coins are put away
			gameStart = false;
			Time.timeScale = 1;
			pooler.DisableCurrencies ();
			GameEndListener ();
		}
		if (go == pauseScreen.RestartButton) {
			RestartGame ();
		}

		//Quit Screen
		if (go == quitScreen.noButton) {
			BackButtonListener ();
		}
		//Ratings
		if (go == mainMenu.rateUsButton || go == gameOverScreen.rateUsButton) {
			Application.OpenURL ("market://details?id=com.welvedor.motocrosssimulator");
		}
		if (go == quitScreen.yesButton) {
			Application.Quit ();
		}
	}

	/// <summary>
	/// Handles both the device back key and in-screen close buttons. What it does depends only on
	/// currScreen, and screens with no branch here ignore the back action.
	/// </summary>
	private void BackButtonListener(){
		//Pause from Game HUD
		if (currScreen == allScreens.HUD) {
			PauseGame ();
		}
		//Resume from Pause Screen
		else if (currScreen == allScreens.PauseScreen) {
			ResumeGame ();
		}
		//Quit from Main Menu
		else if (currScreen == allScreens.MainMenu) {
			GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca
			allScreens.quitScreen.SetActive (true);			//Set accordingly
			allScreens.MainMenu.SetActive (false);
			currScreen = allScreens.quitScreen;				//Set new screen
		}
		else if (currScreen == allScreens.SettingsScreen) {
			allScreens.SettingsScreen.SetActive (false);		//Set accordingly
			allScreens.MainMenu.SetActive (true);
			currScreen = allScreens.MainMenu;				//Set new screen
		}
		// Back from Bike Selection Screen
		else if (currScreen == allScreens.BikeSelectionScreen) {
			miscObjects.garageCam.SetActive (false);
			allScreens.BikeSelectionScreen.SetActive (false);	//Set accordingly
			allScreens.MainMenu.SetActive (true);
			currScreen = allScreens.MainMenu;				//Set new screen
		}
		//Back from Quit Screen
		else if (currScreen == allScreens.quitScreen) {
			allScreens.quitScreen.SetActive (false);			//Set accordingly
			allScreens.MainMenu.SetActive (true);
			currScreen = allScreens.MainMenu;				//Set new screen

		}
		//Back from GOS
		else if (currScreen == allScreens.GameOverScreen) {
			HomeButtonClicked();
		}
		else if (currScreen == allScreens.getExtraTimeScreen) {
			GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca
			allScreens.getExtraTimeScreen.SetActive(false);
			allScreens.GameOverScreen.SetActive (true);
			currScreen = allScreens.GameOverScreen;
			UpdateGOScreen ();
		}
	}

	/// <summary>
	/// Disables the currencies so that leftover coins don't stay active in the scene on the next
	/// visit to the menu.
	/// </summary>
	private void HomeButtonClicked(){
		GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca
		allScreens.GameOverScreen.SetActive (false);
		allScreens.MainMenu.SetActive (true);
		GreedyGameAgent.Instance.fetchFloatUnit (gameSettings.homeGreedyFloatID);
		currScreen = allScreens.MainMenu;
		//Disable Coins
		pooler.DisableCurrencies ();
	}

	/// <summary>
	/// A control type of 0 shows the arrow buttons, and anything else shows the gyro controls. This
	/// must stay in step with the toggle in ButtonClickListener.
	/// </summary>
	private void SetHUD(){
		hud.scoreCounter.text = Score.ToString ();
		if (prefs.GetControlType () == 0) {
			hud.leftArrow.SetActive (true);
			hud.rightArrow.SetActive (true);
			hud.brakeArrow.SetActive (true);
			hud.HBrakeArrow.SetActive (true);
			hud.brakeGyro.SetActive (false);
			hud.HBrakeGyro.SetActive (false);
		} else {
			hud.leftArrow.SetActive (false);
			hud.rightArrow.SetActive (false);
			hud.brakeArrow.SetActive (false);
			hud.HBrakeArrow.SetActive (false);
			hud.brakeGyro.SetActive (true);
			hud.HBrakeGyro.SetActive (true);
		}
	}

	/// <summary>
	/// Give extra time for the user to score
	/// </summary>
	private void GiveExtraTime(){
		//Set local variables
		gameStart = true;
		askExtraTime = false;

		timeSinceGameStart = 0;
		timeLeftForGameOver = gameSettings.videoAdTimeReward;
		currentGameplayTime = timeLeftForGameOver;

		//Set windows accordingly
		allScreens.getExtraTimeScreen.SetActive (false);
		allScreens.HUD.SetActive (true);
		currScreen = allScreens.HUD;
		miscObjects.garageCam.SetActive (false);

		//Send start listener to so that other objects in the scene remain synchronous
		if (onGameStartListener != null) {
			onGameStartListener ();
		}
	}
	/// <summary>
	/// Each completed free-coins video adds 2 coins. The counter on the bike selection screen is
	/// refreshed only when that screen is showing.
	/// </summary>
	private void CreditCurrency(){
		int balance = prefs.GetCoinBalance ();
		balance += 2;
		prefs.SetCoinBalance (balance);

		if (currScreen == allScreens.BikeSelectionScreen) {
			bikeSeletionSceen.currencyCounter.text = prefs.GetCoinBalance ().ToString ();
		}

		StartCoroutine (miscObjects.floatingText.GetComponent<FeedbackControls> ().DisplayFeedback ());
	}

	/// <summary>
	/// The bike goes back to the garage staging pose before GameStartListener resets the state.
	/// Score and coins from the last run are dropped without being saved.
	/// </summary>
	public void RestartGame(){
		GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca
		//Deactivate any remaining currencies
		pooler.DisableCurrencies ();
		//Reset bike position
		currBike.transform.position = miscObjects.garageStagingObj.transform.position;
		currBike.transform.rotation = miscObjects.garageStagingObj.transform.rotation;

		allScreens.GameOverScreen.SetActive (false);
		allScreens.PauseScreen.SetActive (false);
		allScreens.HUD.SetActive (true);
		currScreen = allScreens.HUD;

		GameStartListener ();
	}

	/// <summary>
	/// Sets timeScale to 0 last, after the pause event and the screen swap. It freezes
	/// Time.deltaTime, so the clock in Update stops.
	/// </summary>
	public void PauseGame(){
		GamePauseListener ();

		GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca

		Persistent<AdsManager>.Instance.ShowInterstitial();
		allScreens.HUD.SetActive (false);
		allScreens.PauseScreen.SetActive (true);
		currScreen = allScreens.PauseScreen;
		Time.timeScale = 0;
	}

	public void ResumeGame(){
		GameResumeListener ();
		Persistent<AdsManager>.Instance.RequestInterstitial();
		allScreens.HUD.SetActive (true);
		allScreens.PauseScreen.SetActive (false);
		currScreen = allScreens.HUD;
		Time.timeScale = 1;
	}
	#endregion
	/// <summary>
	/// Escape is also the Android back key, so one check covers both.
	/// </summary>
	void Update () {
		//No matter what key was clicked, as long as the back key was clicked, handle it accordingly
		if (Input.GetKeyUp (KeyCode.Escape)) {
			BackButtonListener ();
		}

		//Game Timer
		if (gameStart) {
			timeSinceGameStart += Time.deltaTime;
			timeLeftForGameOver = currentGameplayTime - timeSinceGameStart;
			int min = (int)(timeLeftForGameOver / 60);
			// The minutes are truncated and the seconds taken modulo 60. For example, 125.7
			// seconds left shows 02:05.
			hud.timeLeftCounter.GetComponent<Text> ().text = min.ToString ("00") + ":" + ((int)(timeLeftForGameOver) % 60).ToString ("00");
			hud.scoreCounter.text = Score.ToString ();
			// The end branch runs once per timeout, because gameStart is cleared before the next
			// frame.
			if (timeLeftForGameOver <= 0) {
				GreedyGameAgent.Instance.removeCurrentFloatUnit ();	//Remove float ca
				gameStart = false;
				allScreens.HUD.SetActive (false);
				// A rewarded video for extra time is offered only once per run. After that the
				// game-over screen is shown.
				if (askExtraTime) {
					allScreens.getExtraTimeScreen.SetActive (true);
					currScreen = allScreens.getExtraTimeScreen;
				} else {
					allScreens.GameOverScreen.SetActive (true);
					UpdateGOScreen ();
					currScreen = allScreens.GameOverScreen;
				}
				GameEndListener ();
			}
		}
	}
	#endregion
	#region Screen Manipulation

	/// <summary>
	/// Settings screen
	/// </summary>
	private void GetSettingsScreen(){
		allScreens.SettingsScreen.SetActive (true);
		//Prepare sound options
		if (prefs.GetMusicState () == 1) {
			settingsScreen.soundValue.text = "Sound On";
		} else {
			settingsScreen.soundValue.text = "Sound Off";
		}
		//Prepare control settings
		if (prefs.GetControlType () == 0) {
			settingsScreen.controlsValue.text = "Arrows";
		} else {
			settingsScreen.controlsValue.text = "Gyro";
		}
	}
	/// <summary>
	/// Bike selection screen!
	/// </summary>
	private void GetBikeSelectionScreen(){
		allScreens.BikeSelectionScreen.SetActive (true);
		currBikeIndex = 0;
		UpdateBikeSelectionScreen (0);
	}
	/// <summary>
	/// Bike selection screen updated
	/// </summary>
	private void UpdateBikeSelectionScreen(int index){
		//Make appropriate button changes
		if (index == pooler.bikePrefabs.Length-1) {
			bikeSeletionSceen.rightSelectionButton.SetActive (false); //Turn off right!
			bikeSeletionSceen.leftSelectionButton.SetActive (true); //Turn on left!
		} else if(index == 0) {
			bikeSeletionSceen.leftSelectionButton.SetActive (false);
			bikeSeletionSceen.rightSelectionButton.SetActive (true);
		}else{
			bikeSeletionSceen.rightSelectionButton.SetActive (true);
			bikeSeletionSceen.leftSelectionButton.SetActive (true);
		}
		// GetBike deactivates every other pooled bike, so only the bike on display is active.
		currBike = pooler.GetBike (index);
		//Reset bike to original position
		currBike.transform.position = miscObjects.garageStagingObj.transform.position;
		currBike.transform.rotation = miscObjects.garageStagingObj.transform.rotation;
		bikeSeletionSceen.currencyCounter.text = prefs.GetCoinBalance ().ToString ();

		//Get from data manager if the bike is unlocked or not
		//If yes, show select button
		//else, show unlock button
		if (prefs.GetCarUnlockState (index)) {
			bikeSeletionSceen.UnlockBase.SetActive (false);
			bikeSeletionSceen.SelectBase.SetActive (true);
		} else {
			bikeSeletionSceen.UnlockBase.SetActive (true);
			bikeSeletionSceen.SelectBase.SetActive (false);
			//Also set the cost of the bike
			bikeSeletionSceen.costCounter.text = gameSettings.bikeCosts [index].ToString ();
		}
	}

	/// <summary>
	/// Update the UI of GOS screen with appropriate amounts
	/// </summary>
	private void UpdateGOScreen(){
		//Fetch the float for game over screen
		GreedyGameAgent.Instance.fetchFloatUnit (gameSettings.gameOverFloatID);
		//Show interstitial
		Persistent<AdsManager>.Instance.ShowInterstitial();

		// The high score is only saved when it is beaten. The coins from the run are added to the
		// stored balance every time this runs.
		if (Score > prefs.GetHighScore ()) {
			prefs.SetHighScore (Score);
		}
		int balance = prefs.GetCoinBalance ();
		balance += coinsCollected;
		prefs.SetCoinBalance (balance);
		gameOverScreen.scoreText.text = Score.ToString ();
		gameOverScreen.bestScoreText.text = prefs.GetHighScore ().ToString ();
	}
	#endregion
	public void CrossPromoOnQuit(){
		Application.OpenURL ("market://details?id=com.welvedor.mototrafficrider");
	}

	#region Gamemanager Classes
	[System.Serializable]
	public class GameSettings{
		[Tooltip("Time limit for each game-play session")]
		public float TimeLimit;
		//Rewards
		public float redRingBonus;
		public int	redRingScoreBonus;
		public float greenRingBonus;
		public int	greenRingScoreBonus;
		public float blueRingBonus;
		public int	blueRingScoreBonus;
		//Video ad rewards
		public float videoAdTimeReward;
		//Other game changes
		public int[] bikeCosts;
		//Float IDs
		public string homeGreedyFloatID;
		public string gameOverFloatID;
		public string hudFloatID;
	}
	[System.Serializable]
	public class UIScreens{
		public GameObject MainMenu;
		public GameObject BikeSelectionScreen;
		public GameObject HUD;
		public GameObject PauseScreen;
		public GameObject SettingsScreen;
		public GameObject GameOverScreen;
		public GameObject getExtraTimeScreen;
		public GameObject quitScreen;
	}
	[System.Serializable]
	public class MainMenuElements{
		public GameObject playButton;
		public GameObject settingsButton;
		public GameObject moreGamesButton;
		public GameObject getFreeCoinsButton;
		public GameObject rateUsButton;
	}
	[System.Serializable]
	public class BikeSelectionElements{
		public GameObject rightSelectionButton;
		public GameObject leftSelectionButton;
		public GameObject UnlockBase;
		public GameObject UnlockButton;
		public GameObject SelectButton;
		public GameObject SelectBase;
		public GameObject getFreeCoinsButton;
		public Text currencyCounter;
		public Text costCounter;
	}
	[System.Serializable]
	public class HUDElements{
		public GameObject timeLeftCounter;
		public Text scoreCounter;
		//Controls UI
		public GameObject leftArrow;
		public GameObject rightArrow;

		public GameObject brakeGyro;
		public GameObject brakeArrow;

		public GameObject HBrakeGyro;
		public GameObject HBrakeArrow;
		//Extra-time feedbacks
		public GameObject[] extraTimeFeedbacks;
		public GameObject[] scoreFeedbacks;
	}
	[System.Serializable]
	public class PauseScreenElements{
		public GameObject HomeButton;
		public GameObject ResumeButton;
		public GameObject RestartButton;
	}

	[System.Serializable]
	public class GOSElements{
		public GameObject restartButton;
		public GameObject homeButton;
		public GameObject rateUsButton;
		public Text scoreText;
		public Text bestScoreText;
	}
	[System.Serializable]
	public class SettingsScreenElements{
		public GameObject soundToggleButton;
		public GameObject controlsToggleButton;
		public Text soundValue;
		public Text controlsValue;
	}

	[System.Serializable]
	public class ExtraTimeScreenElements{
		public GameObject watchVideoButton;
		public GameObject closeButton;
	}

	[System.Serializable]
	public class QuitScreenElements{
		public GameObject yesButton;
		public GameObject noButton;
	}
	[System.Serializable]
	public class MiscGameobjects{
		public GameObject MainCam;
		public GameObject garageCam;
		public GameObject garageStagingObj;
		public GameObject floatingText;
	}
	#endregion
}
