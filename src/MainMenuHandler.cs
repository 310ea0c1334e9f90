/*
 * Handles main menu buttons: each plays a click sound and opens a dialogue, the level selection or
 * an external page, and store buttons buy a product id built from a fixed prefix plus a suffix.
 * Start counts launches in a pref to decide on the rate-us dialogue, and a successful remove-ads
 * purchase hides its button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ConsoliDLL;
using System.Collections;

public class MainMenuHandler : MonoBehaviour 
{
    public GameObject aboutUsDialogue, settingsDialogue, levelSelection, rateUsDialogue, storeDialogue;
    private string prefix = "com.telrozo.futuristic.robo.shark.robot.transformation.game.";
    string removeAds = "com.telrozo.futuristic.robo.shark.robot.transformation.game.remove_ads";
    public GameObject removeAdsButton;

	// Use this for initialization
	void Start () 
	{
		if(!PlayerPrefs.HasKey("RateUs")) PlayerPrefs.SetInt("RateUs", 0);
        ShowRateUsDialogue();
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    /// <summary>
    /// Set while an exit ad was requested within the last second; EnableExitAd clears it.
    /// </summary>
    bool once = false;
    private IEnumerator EnableExitAd()
    {
        yield return new WaitForSeconds(1f);
        once = false;
    }

    #region Buttons
    public void ExitButtonClicked()
    {
        once = true;
        ConsoliGSSUtills.showExitAd();
        // Started by name, so the string must match the coroutine method.
        StartCoroutine("EnableExitAd");
    }

    public void MoreGamesClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20House&hl=en");
    }

	public void AboutUsClicked()
	{
		SoundManager.instance.PlayButtonClickSound();
		aboutUsDialogue.SetActive(true);
	}

	public void StoreClicked()
	{
		SoundManager.instance.PlayButtonClickSound();
		storeDialogue.SetActive(true);
	}

    public void SettingsClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        settingsDialogue.SetActive(true);
    }

    public void PlayButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();        
        SoundManager.instance.SetMainMenuMusic(false);
        SoundManager.instance.SetSelectionScreenMusic(true);
        levelSelection.SetActive(true);
        gameObject.SetActive(false);
    }
    #endregion

    private void ShowRateUsDialogue()
    {
        // Needs RateUs 0 and an even RateIt: RateIt starts at 1, so the first start skips, the
        // second shows the dialogue, the third skips.
        if(PlayerPrefs.GetInt("RateUs", 0) == 0  &&  PlayerPrefs.GetInt("RateIt", 1) % 2 == 0)
        {
            rateUsDialogue.SetActive(true);
        }
        // Counted after the check on every start, whether or not the dialogue showed.
        PlayerPrefs.SetInt("RateIt", PlayerPrefs.GetInt("RateIt", 1) + 1);
    }

    public void PurchaseSuccessful(string id)
    {
        if (id.Equals(removeAds))
        {
            removeAdsButton.SetActive(false);
            ConsoliGSSUtills.removeAds();
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Remove Ads Purchased");
        }
    }

    public void PurchaseFailed(string id) { }

	public void InAppClicked(string postfix)
	{
		SoundManager.instance.PlayButtonClickSound();
		// A suffix of remove_ads gives the same id as the removeAds field checked in
		// PurchaseSuccessful.
		string id = prefix + postfix;
		Debug.Log("Going to Purchase "+id);
		GSSInAppPurchases.PurchaseItem(id, this);
	}
}
