/*
 * Runs the main menu and its level-selection panel in one scene. Start sets the remove-ads and
 * unlock-all buttons from stored prefs, starts menu music, may request an ad and copies volume
 * values into the sliders. The inLevelSelection flag, kept in step by playButton and backButton,
 * decides what Escape does. Level buttons are enabled up to the stored unlockLevel count, and
 * PlayLevel stores the chosen level in prefs and GameConstants before loading the gameplay scene.
 * Purchases use two SKUs: index 0 removes ads, index 1 unlocks all levels.
 */
using ConsoliDLL;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menus_Script_Handler : MonoBehaviour,IGSSInAppPurchases
{
	public GameObject PlayButton,arrows, panel, inAppSheet,RemoveAdsButton,main_menu_screen,level_selection,unlockAllButton,app_invite,restore;
    public GameObject AboutUsDialogue, SettingsDialogue;
	public Sprite arrow_down,arrow_up;

	public int movement_up_down;
	public GameObject[] level;
	public int playerPrefUnlockValue;

	private Color aplhaValue;
	private Image img;
	public bool inLevelSelection, usingSingle_LoadingScreen;

	public GSSInAppPurchases gssInApp;
    public Slider musicSlider, soundSlider;
    public SoundManager soundManager;

    /// <summary>
    /// Writes isUnlocked as 0 on first run so the key exists before Start reads it.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("isUnlocked"))
        {
            PlayerPrefs.SetInt("isUnlocked", 0);
            PlayerPrefs.Save();
        }
    }
	private void Start()
	{
		// Time.timeScale carries over between scenes, so a paused value left by gameplay is reset
		// to normal speed here.
		Time.timeScale = 1;
		ConsoliGSSUtills.showBanner();
		if(PlayerPrefs.GetInt(MyPlayerPrefs.removeAds,0) == 0)
		{
			RemoveAdsButton.SetActive(true);
		}
		else
		{
			RemoveAdsButton.SetActive(false);
		}
		
		if(PlayerPrefs.GetInt("isUnlocked") == 0)
		{
			unlockAllButton.SetActive(true);
		}
		else
		{
			unlockAllButton.SetActive(false);
		}
        showMainMenuAds();
        soundManager.PlayMainMenuMusic();
        // When the Coming_From_GP marker reads Yes, the menu opens straight on level selection,
        // the marker is deleted so this happens once, and ChartBoastPart is set so the next
        // showMainMenuAds call, such as from backButton, requests an ad.
        if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
        {
            playButton();
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);

        }
        musicSlider.value = soundManager.musicValue;
        soundSlider.value = soundManager.soundValue;
    }

    void showMainMenuAds()
    {
        // An ad is requested only when ChartBoastPart is 1, and the flag is cleared afterward;
        // MM_Ad_Call flips between 0 and 1 on each request.
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
            if (PlayerPrefs.GetInt("MM_Ad_Call") == 0)
            {
                ConsoliGSSUtills.showAd(1);
                Debug.Log("MM AD HZ");
                PlayerPrefs.SetInt("MM_Ad_Call", 1);
            }
            else
            {
                ConsoliGSSUtills.showAd(1);
                Debug.Log("MM AD Unity");
                PlayerPrefs.SetInt("MM_Ad_Call", 0);
            }
            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }
    }
	private void Update()
	{
		// On the main menu Escape requests the exit ad; in level selection it acts as the back
		// button.
		if(!inLevelSelection)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ConsoliGSSUtills.showExitAd();
				ConsoliGSSUtills.logScreen("ExitAdCalling...");
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				backButton();
			}
		}
	}

	/// <summary>
	/// Works as a toggle: the first press makes the counter 1, shows the panel and sets the down
	/// arrow; the second makes it 2, hides the panel, sets the up arrow and resets it to 0.
	/// </summary>
	public void movement_of_other_Buttons()
	{
		movement_up_down++;
		if(movement_up_down==1)
		{
			arrows.GetComponent<Image>().sprite = arrow_down;
			panel.SetActive(true);
		}
		if(movement_up_down==2)
		{
			arrows.GetComponent<Image>().sprite = arrow_up;
			panel.SetActive(false);
			movement_up_down = 0;
		}
	}

    public void MusicSliderValueChanged()
    {
        soundManager.musicValueChanged(musicSlider.value);
    }

    public void SoundSliderValueChanged()
    {
        soundManager.soundValueChanged(soundSlider.value);
    }

    public void SettingsPressed()
    {
        soundManager.PlayButtonClickSound();
        SettingsDialogue.SetActive(true);
    }

    public void AboutUsPressed()
    {
        soundManager.PlayButtonClickSound();
        AboutUsDialogue.SetActive(true);
    }

    public void crossBtn()
    {
        soundManager.PlayButtonClickSound();
        SettingsDialogue.SetActive(false);
        AboutUsDialogue.SetActive(false);
    }

    public void fbBtn()
    {
        soundManager.PlayButtonClickSound();
        Application.OpenURL("https://www.facebook.com/samplehouse/");
    }
	
	public void youtubeBtn()
	{
        soundManager.PlayButtonClickSound();
        Application.OpenURL("https://www.youtube.com/channel/UCsamplehouse?view_as=subscriber");
	}
	
	public void privacypolicyBtn()
	{
        soundManager.PlayButtonClickSound();
        Application.OpenURL("https://www.samplehouse.example/privacy-policy");
	}

    public void TwitterBtn()
    {
        Application.OpenURL("https://twitter.com/_samplehouse_");
    }
	
	public void rateUSButton()
	{
        soundManager.PlayButtonClickSound();
		ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.telrozo.futuristic.robo.shark.robot.transformation.game");
	}

	public void ExitButtonPressed()
	{
		ConsoliGSSUtills.showExitAd();
	}
	
	public void moreAppsButton()
	{
        soundManager.PlayButtonClickSound();
        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20House&hl=en");
	}

	/// <summary>
	/// Sets inLevelSelection so Escape now returns to the main menu, then refreshes the level
	/// buttons.
	/// </summary>
	public void playButton()
	{
        soundManager.PlayButtonClickSound();
        soundManager.PlaySSMusic();
        soundManager.StopMainMenuMusic();
        main_menu_screen.SetActive(false);
        level_selection.SetActive(true);
        inLevelSelection = true;
        level_selection_initaliztion();
	}
	
	public void RestoreButtonClick()
	{

	}

	/// <summary>
	/// The unlock-all button is hidden once the stored unlockLevel covers every level button.
	/// </summary>
	public void level_selection_initaliztion()
	{
		Time.timeScale = 1;
		if(PlayerPrefs.GetInt("unlockLevel")>=level.Length)
		{
			unlockAllButton.SetActive(false);
		}
		ConsoliAds.Instance.LogScreen("Showing : "+Application.loadedLevelName);
		levelCheck();
	}

	public void levelCheck()
	{
		// Defaults to 1, so a fresh install enables only the first button; buttons at or past the
		// count are left as they are, and the count must not exceed level.Length since each index
		// below it is read from the array.
		playerPrefUnlockValue =PlayerPrefs.GetInt("unlockLevel",1);
		for(int i=0;i<playerPrefUnlockValue;i++)
		{
			level[i].GetComponent<Button>().interactable = true;
		}
	}

	public void PlayLevel(int levelNumber)
	{
		// levelNumber is one-based: choosing 3 stores Selected_level 3 and currentLevel 2, which
		// LevelHandler uses as child index 2.
		PlayerPrefs.SetInt("Selected_level",levelNumber);
		GameConstants.currentLevel = levelNumber - 1;
		GameConstants.PlayLevel = true;
		GameConstants.current_State = GameConstants.GamePlay;
        SceneManager.LoadScene(GameConstants.StatHandler);
	}

	/// <summary>
	/// Reverses playButton and requests the main-menu ad if ChartBoastPart is set.
	/// </summary>
	public void backButton()
	{
        soundManager.StopSSMusic();
        soundManager.PlayMainMenuMusic();
        soundManager.PlayButtonClickSound();
        main_menu_screen.SetActive(true);
		level_selection.SetActive(false);
        inLevelSelection = false;
        showMainMenuAds();
    }

	/*Remove Ads Button*/

	public void unlockAllButtonPressed()
	{
        soundManager.PlayButtonClickSound();
        ConsoliAds.Instance.LogScreen("User pressed unlock all levels button");
		// SKU index 1 is the unlock-all item and index 0 the remove-ads item, matching the checks
		// in PurchaseSuccessful.
		handlerIAPItem(gssInApp.SKUS[1].ID); 
	}


	public void RemoveAdsButtonPressed() 
	{
        soundManager.PlayButtonClickSound();
        ConsoliAds.Instance.LogScreen("User pressed Remove ads button");
		handlerIAPItem(gssInApp.SKUS[0].ID); 
	}

	public void handlerIAPItem(string id) 
	{ 
		GSSInAppPurchases.PurchaseItem(id,this);
	}
	
		public void PurchaseFailed(string Id)
		{
			
		}
	
	    /// <summary>
	    /// The two checks are independent. Unlocking sets unlockLevel to the number of level
	    /// buttons so levelCheck enables all of them, and isUnlocked 1 keeps the unlock-all button
	    /// hidden on later starts; Save writes the prefs out at once.
	    /// </summary>
	    public void PurchaseSuccessful(string Id)
	    {
			if (Id.Equals(gssInApp.SKUS[0].ID))
			{
				ConsoliAds.Instance.LogScreen("Remove Ads In Apps Purchased Successfully");
				ConsoliGSSUtills.removeAds();
				RemoveAdsButton.SetActive(false);
			}
			if (Id.Equals(gssInApp.SKUS[1].ID))
			{
				ConsoliAds.Instance.LogScreen("Unlock All(Levels) In Apps Purchased Successfully");
				PlayerPrefs.SetInt("unlockLevel",level.Length);
				levelCheck();
				unlockAllButton.SetActive(false);
				PlayerPrefs.SetInt("isUnlocked",1);
				PlayerPrefs.Save();
			}
	    }
		
		/// <summary>
		/// Whichever item was canceled, the in-app sheet is closed.
		/// </summary>
		public void PurchaseCanceled (string Id)
		{
			if (Id.Equals(gssInApp.SKUS[0].ID))
			{
				Debug.Log("######################## Remove Ads InApp Canceled ###########################");
			}
			if (Id.Equals(gssInApp.SKUS[1].ID))
			{
				Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
			}
			inAppSheet.SetActive(false);
		}
}
