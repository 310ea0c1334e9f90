/*
 * Runs the store screen. A button passes a product suffix, which is joined to a fixed prefix and
 * sent with this object to the purchase helper. A successful purchase returns through
 * PurchaseSuccessful with the full product id. That method matches the id, hides the matching
 * buttons, saves an unlock flag in PlayerPrefs or calls the ad-removal helper, and logs the event.
 * On enable, buttons for items already saved as bought are hidden.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour {

    public GameObject removeAdsButton;
    public GameObject doubleTimeButton;
    public GameObject doubleStaminaButton;
    public GameObject doubleHealthButton;

    public GameObject doubleTimeButtonLevelFail;
    public GameObject doubleHealthButtonLevelFail;

    /// <summary>
    /// Exact ids that PurchaseSuccessful compares against.
    /// </summary>
    string removeAds = "com.pelderix.futuristic.airplane.robot.transform.war.remove_ads";
    string doubleTime = "com.pelderix.flying.robot.grand.city.wars.double_time";
    string doubleStamina = "com.pelderix.flying.robot.grand.city.wars.double_stamina";
    string doubleHealth = "com.pelderix.flying.robot.grand.city.wars.double_health";

    string prefix = "com.pelderix.flying.robot.grand.city.wars.";

    void OnEnable()
    {
        
        HideButtons();
    }

    /// <summary>
    /// postfix comes from the button's setup; for example "double_time" yields the same string as
    /// doubleTime.
    /// </summary>
    public void InAppClicked(string postfix)
    {
        SoundManager.instance.PlayButtonClickSound();
        string productName = prefix + postfix;
        Debug.Log("Going to Purchase " + productName);

        PELDERIXInAppPurchases.PurchaseItem(productName, this);
    }

    /// <summary>
    /// Ids that match none of the four are ignored. Double time and double health also hide their
    /// level-fail buttons. The saved 1 flags are what HideButtons checks the next time the screen
    /// is enabled.
    /// </summary>
    public void PurchaseSuccessful(string id)
    {
        if (id.Equals(removeAds))
        {
            removeAdsButton.SetActive(false);
            ConsoliPELDERIXUtills.removeAds();
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Remove Ads Purchased");
			Debug.Log ("Remove Ads Purchased");

        }
        else if (id.Equals(doubleTime))
        {
            doubleTimeButton.SetActive(false);
            doubleTimeButtonLevelFail.SetActive(false);
            PlayerPrefs.SetInt(MyPlayerPrefs.doubleTime, 1);
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Time Purchased");
			Debug.Log ("Double Time Purchased");


        }
        else if (id.Equals(doubleStamina))
        {
            doubleStaminaButton.SetActive(false);
            PlayerPrefs.SetInt(MyPlayerPrefs.doubleStamina, 1);
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Stamina Purchased");
			Debug.Log ("Double Stamina Purchased");
        }
        else if (id.Equals(doubleHealth))
        {
            doubleHealthButton.SetActive(false);
           
            doubleHealthButtonLevelFail.SetActive(false);
            PlayerPrefs.SetInt(MyPlayerPrefs.doubleHealth, 1);
            ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " => Store => Double Health Purchased");
			Debug.Log ("Double Health Purchased");
        }
    }

    public void PurchaseFailed(string id)
    {
      
    }


    /// <summary>
    /// Missing flags read as 0, so only items saved as 1 are hidden; the two level-fail buttons are
    /// not touched here.
    /// </summary>
    void HideButtons()
    {
        if (PlayerPrefs.GetInt(MyPlayerPrefs.removeAds, 0) == 1)
        {
            removeAdsButton.SetActive(false);
        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleTime, 0) == 1)
        {
            doubleTimeButton.SetActive(false);

        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleStamina, 0) == 1)
        {
            doubleStaminaButton.SetActive(false);

        }
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 1)
        {
            doubleHealthButton.SetActive(false);

        }

    }

    /// <summary>
    /// Plays the click first, then loads the named scene; the sound object is kept across the load.
    /// </summary>
    public void BackButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.LoadLevel ("GamePlayBackUp 2");
    }
}
