using System.Text;
using UnityEngine;

/// <summary>
/// Keeps player progress in PlayerPrefs; bike state, premium flag, high score and coins are stored
/// through the codec with a shared salt, everything else as plain ints or floats.
/// </summary>
public class Preferences : MonoBehaviour
{
	private EnDec codec;

	private StringBuilder bikesState;

	private StringBuilder upgradeState;

	public delegate void OnAllQuestOverListener();

	private string salt = "SALT_PLACEHOLDER";

	public static event OnAllQuestOverListener onAllQuestOverListener;

        //Notify listeners on Quest Complete
        public void AllQuestsCompleted ()
	{
		if (onAllQuestOverListener != null) {
			onAllQuestOverListener ();
		}
	}

        void Awake ()
	{
		// Created here because Awake runs GetPreferences, which needs the codec and both builders
		// before anything else reads bike state.
		codec = new EnDec ();
		bikesState = new StringBuilder ();
		upgradeState = new StringBuilder ();
            GetPreferences () ;
	}

        void Start()
   {
      // First launch only: "Default" reads 0 until set, so these defaults are written once and
      // never overwrite later settings.
      if ( PlayerPrefs.GetInt("Default") == 0 )
      {
                SetQualityType ( 1 );
           PlayerPrefs.SetInt ( "Default" , 1);
           SetCoinBalance(0);
           SetHighScore(0);
           SetMusicState(1);
           SetControlType(0);    
      }
   }

  void OnApplicationPause (bool pauseStatus)
	{
		// Saves when the app goes to the background, since a mobile OS may kill it there without
		// OnDisable running.
		if (pauseStatus) {
			SetPreferences ();
		}
	}

        void OnEnable ()
	{
           
           
	}

        void OnDisable()
	{
           
            // Writes only bike and upgrade state; every other value is written straight to PlayerPrefs by its
            // setter.
            SetPreferences();
	}
        //Extract bikes state for all bikes
        void GetPreferences ()
	{
		// With no saved state, only bike 0 starts unlocked; each char of the string is one bike,
		// '1' unlocked.
		if (PlayerPrefs.GetString ("bikesState") == string.Empty) {
			bikesState.Append ("10000000");
		} else {
			// Decoded text must keep one char per bike, or the indexing in GetCarUnlockState
			// breaks.
			bikesState.Append (codec.Decrypt (PlayerPrefs.GetString ("bikesState"), salt));
		}
		// Upgrade types are kept the same way, one digit per bike, '0' when nothing is saved.
		if (PlayerPrefs.GetString ("upgradeState") == string.Empty) {
			upgradeState.Append ("00000000");
		} else {
			upgradeState.Append (codec.Decrypt (PlayerPrefs.GetString ("upgradeState"), salt));
		}
	}
        //Save bikes state for all bikes
        void SetPreferences ()
	{
		PlayerPrefs.SetString ("bikesState", codec.Encrypt (bikesState.ToString (), salt));
		PlayerPrefs.SetString ("upgradeState", codec.Encrypt (upgradeState.ToString (), salt));
	}
        //Check If user has Premium version/Paid for it
        public bool IsPremiumUser ()
	{
		// A missing key is stored as "false" so later reads take the decrypt path.
		if (PlayerPrefs.GetString ("PremiumUser") == string.Empty) {
			PlayerPrefs.SetString ("PremiumUser", codec.Encrypt ("false", salt));
			return false;
		} else if (codec.Decrypt (PlayerPrefs.GetString ("PremiumUser"), salt) == "false") {
			return false;
		} else if (codec.Decrypt (PlayerPrefs.GetString ("PremiumUser"), salt) == "true") {
			return true;
		}
  
            // Any decoded value other than "true" or "false" counts as not premium.
            return false;
        }
        //Set user has paid.
        public void SetUserPrevilage(string s)
   {
      PlayerPrefs.SetString ("PremiumUser", codec.Encrypt (s, salt));
	}
        //Get Bike lock Status
        public bool GetCarUnlockState (int index)
	{
		// Only '0' means locked; any other char counts as unlocked.
		if (bikesState [index].Equals ('0')) {
			return false;
		}
		return true;
	}

        //Set Bike Lock Status
        public void SetCarUnlockState (int index, bool state)
	{
		// Only unlocks; passing false leaves the bike as it was.
		if (state) {
			bikesState [index] = '1';
		}
	}
        //Get Bike Speed Upgrade Type
        public int GetCarUpgradeType (int index)
	{
		// Each char is one digit, so a type of 12 cannot be stored; throws on a non-digit.
		return int.Parse (upgradeState [index].ToString ());
	}
        //Set Bike Speed Upgrade Type
        public void SetCarUpgradeType (int index, int type)
	{
		upgradeState [index] = (char) ('0' + type);
	}

        //Get last hour , minute and second spinned by user to calculate time for free spin
        public int GetLastHourSpinned ()
	{
		return PlayerPrefs.GetInt ("LastHourSpinned");
	}

	public void SetLastHourSpinned (int hour)
	{
		PlayerPrefs.SetInt ("LastHourSpinned", hour);
	}

	public int GetLastMinuteSpinned ()
	{
		return PlayerPrefs.GetInt ("LastMinuteSpinned");
	}

	public void SetLastMinuteSpinned (int minute)
	{
		PlayerPrefs.SetInt ("LastMinuteSpinned", minute);
	}

	public int GetLastSecondSpinned ()
	{

		return PlayerPrefs.GetInt ("LastSecondSpinned");
	}

	public void SetLastSecondSpinned (int second)
	{
		PlayerPrefs.SetInt ("LastSecondSpinned", second);
	}

	public int GetLastDaySpinned ()
	{
		return PlayerPrefs.GetInt ("LastDaySpinned");
	}

	public void SetLastDaySpinned (int day)
	{
		PlayerPrefs.SetInt ("LastDaySpinned", day);
	}

	public int GetLastYearSpinned ()
	{
		return PlayerPrefs.GetInt ("LastYearSpinned");
	}

	public void SetLastYearSpinned (int year)
	{
		PlayerPrefs.SetInt ("LastYearSpinned", year);
	}

	public int GetLastMonthSpinned ()
	{
		return PlayerPrefs.GetInt ("LastMonthSpinned");
	}

	public void SetLastMonthSpinned (int month)
	{
		PlayerPrefs.SetInt ("LastMonthSpinned", month);
	}

        //Set / Get Star achived on a route for a level

        public void SetStars(int level, int route, int noOfStars)
   {
			// Key is built from both numbers, e.g. level 2 route 3 gives "Level2Route3Stars";
			// unset returns 0.
			PlayerPrefs.SetInt("Level" + level + "Route" + route + "Stars", noOfStars);
		}

	public int GetStars(int level, int route)
   {
			return PlayerPrefs.GetInt("Level" + level + "Route" + route + "Stars");
      }
       //Set / Get Total Distance covered in Quest mode. 
        /// <summary>
        /// Sets the total distance covered in quest mode. 
        /// </summary>
        /// <param name="dist">Total distance covered</param>
    public void  SetTotalDistance(float dist)
    {
        PlayerPrefs.SetFloat("TotalDistanceCovered", dist);
    }
        /// <summary>
        /// Gets the total distance covered in quest mode
        /// </summary>
        /// <returns>Total distance covered in Quest mode</returns>
    public float GetTotalDistance()
    {
        return PlayerPrefs.GetFloat("TotalDistanceCovered");
    }

        //Get / Set tutorial Flag . Tutorial is shown while the flag is 0.
    public bool GetTutorialFlag()
    {
        // True means the tutorial still shows, because an unset key reads 0.
        if (PlayerPrefs.GetInt("ShowTutorial") == 0)
        {
            return true;
        }
        return false;
    }
    public void SetTutorialFlag(int val)
    {
        PlayerPrefs.SetInt("ShowTutorial", val);
    }

        //Get / Set flag for choosing controls. 
    public bool GetChooseControlsFlag()
    {
        if (PlayerPrefs.GetInt("ChooseSettings") == 0)
        {
            return true;
        }
        return false;
    }
    public void SetChooseControlFlag(int val)
    {
        PlayerPrefs.SetInt("ChooseSettings", val);
    }


    
        public int GetNoOfBusOwned ()
	{
		// A stored 0 is treated as unset and replaced by 1, so this never returns 0.
		if (PlayerPrefs.GetInt ("BusesOwned") == 0) {
			PlayerPrefs.SetInt ("BusesOwned", 1);

			return 1;

		} else {
			return PlayerPrefs.GetInt ("BusesOwned");

		}
	}

	public void SetNoOfBusesOwned (int count)
	{

		PlayerPrefs.SetInt ("BusesOwned", count);

	}

	public int GetTotalStars ()
	{

		return PlayerPrefs.GetInt ("TotalStars");

	}

	public void SetTotalStars (int stars)
	{

		PlayerPrefs.SetInt ("TotalStars", stars);

	}

        //Set/ Get High Score. Prefs are Encrypted to tackle Hackers
	public void SetHighScore (int Score)
	{
           PlayerPrefs.SetString("HighScore", codec.Encrypt(Score.ToString(), salt));
		}

	public int GetHighScore ()
	{
           if (PlayerPrefs.GetString("HighScore") == string.Empty)
           {
                    PlayerPrefs.SetString("HighScore", codec.Encrypt("0", salt));
                    return 0;
           }
           else
           {
                    // Throws if the decoded text is not an integer.
                    return int.Parse(codec.Decrypt(PlayerPrefs.GetString("HighScore"), salt));
           }
	}

        //Set/ Get Coin Balance. Encrypted

    public void SetCoinBalance (int Coins)
	{
           PlayerPrefs.SetString("CoinBalance", codec.Encrypt(Coins.ToString(), salt));
	}

	public int GetCoinBalance ()
	{
           if (PlayerPrefs.GetString("CoinBalance") == string.Empty)
           {
                    PlayerPrefs.SetString("CoinBalance", codec.Encrypt("0", salt));
                    return 0;
           }
           else
           {
                    // Throws if the decoded text is not an integer, just like the high score.
                    return int.Parse(codec.Decrypt(PlayerPrefs.GetString("CoinBalance"), salt));
           }
	}

        //Misc Settings 

	public int GetControlType ()
	{
		return PlayerPrefs.GetInt ("Control");
	}

	public void SetControlType (int type)
	{
		PlayerPrefs.SetInt ("Control", type);
	}

	public int GetMusicState ()
	{
		return PlayerPrefs.GetInt ("Music");
	}

	public void SetMusicState (int type)
	{
		PlayerPrefs.SetInt ("Music", type);
	}

	public int GetQualityType ()
	{
		return PlayerPrefs.GetInt ("Quality");
	}

	public void SetQualityType (int type)
	{
		PlayerPrefs.SetInt ("Quality", type);
	}


}
