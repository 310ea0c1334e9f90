/*
 * Drives the level-card screen. Awake shows or hides each card's lock children by comparing its
 * index with the stored unlocked count. Clicking an unlocked card stores the level in
 * GameConstants and, one-based, in the Selected_level pref, then swaps this panel for robot
 * selection; the watch-video path records the level on one call and commits it on a later one.
 * Buying the unlock-all item raises the count to the total and redraws the cards.
 */
using ConsoliDLL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour 
{
    #region Members
    public Transform levelCards;
    public GameObject unlockAllButton;
    private int levelNo;

	public GameObject levelSelectionCam, realLoading;

	string unlockAllLevels = "com.telrozo.futuristic.robo.shark.robot.transformation.game.unlock_levels";

    public GameObject simpleLevels, robotSelection;

	private void OnEnable()
	{
	}
	#endregion

	#region MonoBehaviour CallBacks
	void Awake () 
    {
        unlockLevels();
    }
    #endregion

    #region Level Unlocking
    private void unlockLevels()
    {
        // Card i counts as unlocked when the stored count is at least i, so a count of 0 opens
        // card 0 and a count of 2 opens cards 0 to 2. Open cards hide children 1 and 2; locked
        // ones show children 0 and 1.
        for(int i = 0; i < levelCards.childCount; i++)
        {
            if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) >= i)
            {
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(false);
                levelCards.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
            else
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(true);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region Button Callbacks

    public void backButtonPressed()
    {
        SoundManager.instance.PlayButtonClickSound();
        SceneManager.LoadSceneAsync(1);
    }
    
    /// <summary>
    /// Only records the level; startWatchVideoLevel uses the last value stored here.
    /// </summary>
    public void watchVideoToPlay(int value)
    {
        SoundManager.instance.PlayButtonClickSound();
        levelNo = value;
    }
    public void startWatchVideoLevel()
    {
        GameConstants.isWatchVideoLevel = true;
        GameConstants.currentLevel = levelNo;
        // Stored one-based because LevelHandler subtracts one to pick its child.
        PlayerPrefs.SetInt("Selected_level", levelNo + 1);

        robotSelection.SetActive(true);
        gameObject.SetActive(false);
    }

	public void unloackAllButtonClicked()
	{
        SoundManager.instance.PlayButtonClickSound();
		Debug.Log("Going to Purchase "+unlockAllLevels);
		GSSInAppPurchases.PurchaseItem(unlockAllLevels, this);
	}

	public void PurchaseSuccessful(string id)
	{
        if (id.Equals(unlockAllLevels))
		{
			// With the count equal to TotalLevels, every card index up to it passes the unlock
			// checks.
			PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
			unlockAllButton.SetActive(false);
			unlockLevels();
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Unlock All Levels Purchased");
			Debug.Log("Unlock All Levels Purchased");
		}
	}

	public void PurchaseFailed(string id) {}

    public void LockClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
    }

    public void LevelCardClicked(int levelNumber)
    {
		levelNo = levelNumber;
		SoundManager.instance.PlayButtonClickSound();
        // Numbers above TotalLevels pass without checking the unlocked count.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) >= levelNo || levelNumber > GameConstants.TotalLevels)
        {
            GameConstants.isWatchVideoLevel = false;
            GameConstants.currentLevel = levelNo;
            PlayerPrefs.SetInt("Selected_level", levelNo + 1);

            robotSelection.SetActive(true);
            gameObject.SetActive(false);
        }
    }
    #region  MoreGames Buttons
		public void ContractsButtonUp()
		{
            SoundManager.instance.PlayButtonClickSound();
      		ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Contracts button pressed.");
			// Hides the simple level list; BackToSimpleLevelsPressed shows it again.
			simpleLevels.SetActive(false);
		}
		
		public void ContractsButtonDown()
		{
		}

		public void BackToSimpleLevelsPressed()
		{
            SoundManager.instance.PlayButtonClickSound();
			simpleLevels.SetActive(true);
		}

	#endregion

	#endregion
}
