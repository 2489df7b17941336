/*
 * Runs the character shop. One character object is shown at a time, the arrow methods cycle
 * CharacterNumber through them, and Update shows either the price with a buy button or a select
 * button. Purchases, the selection, money and rewarded-ad coins are all kept in PlayerPrefs, which
 * is the state these methods share. The in-memory Money and CharacterBought are rebuilt from
 * PlayerPrefs every frame.
 */
using UnityEngine.Advertisements;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterSelection : MonoBehaviour
{

    public GameObject[] Character;
    /// <summary>
    /// CharacterBought[i] is 1 when character i is owned, mirroring the "IsCharacterBought?" + i keys.
    /// </summary>
    private int[] CharacterBought;

    public int[] CharacterPrice;

    /// <summary>
    /// Static, so the index outlives this object within a session, but Start overwrites it from the
    /// saved selection.
    /// </summary>
    public static int CharacterNumber = 0;

    public Button BuyBtn, SelectBtn;
    public GameObject NotEnoughMoney, PricePanel, loadingImage;
    public GameObject MenuPanel;

    public Text MoneyTxt, CharacterPriceText;

    public AudioClip BuySound;
    public AudioSource audio;

    private float Speed = 10f;

    int Money;


    public static CharacterSelection vSelectionInstance;

    // Use this for initialization
    void Start()
    {

        CharacterBought = new int[Character.Length];

        // Display the card that the player had selected the last time they played
       
        CharacterNumber = PlayerPrefs.GetInt("SelectedCharacter", 0); //Display the card that the player has choosen last time they played the game
        // Only this card is switched on here; NextCharacter and PreviousCharacter each turn one
        // card off and one on, so any card already active in the scene stays visible.
        Character[CharacterNumber].gameObject.SetActive(true);

        if (Advertisement.isSupported) {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

        // A stored value of 0, which is also the default, means sound on.
        if (PlayerPrefs.GetInt("music", 0) == 0) {
            AudioListener.volume = 1;
        } else {
            AudioListener.volume = 0;
        }

        Money = PlayerPrefs.GetInt("MoneyCount", 0);         //gets the money value to be displayed in the store
        MoneyTxt.text = ("$" + Money);

    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < Character.Length; i++)
        {

            // Keys are "IsCharacterBought?" followed by the index, e.g. "IsCharacterBought?3".
            CharacterBought[i] = PlayerPrefs.GetInt("IsCharacterBought?" + i, 0);

        }

        // Character 0 is always owned; because this write follows the read above, on a fresh save
        // it shows as owned from the second frame.
        PlayerPrefs.SetInt("IsCharacterBought?" + 0, 1);

        // Reread each frame so coins granted by AdCallbackHandler appear without reopening the
        // shop.
        Money = PlayerPrefs.GetInt("MoneyCount", 0);
        MoneyTxt.text = (Money + "");


        // Unowned characters show their price and the buy button; owned ones show the select
        // button instead.
        if (CharacterBought[CharacterNumber] == 0)
        {

            PricePanel.gameObject.SetActive(true);
            CharacterPriceText.text = ("$" + CharacterPrice[CharacterNumber]);

            BuyBtn.gameObject.SetActive(true);
            SelectBtn.gameObject.SetActive(false);
        }
        else
        {

            PricePanel.gameObject.SetActive(false);

            BuyBtn.gameObject.SetActive(false);
            SelectBtn.gameObject.SetActive(true);

        }
    }

    // Select next card
    public void NextCharacter()
    {

        // Wraps around: with 11 characters, index 10 goes back to 0.
        if (CharacterNumber != (Character.Length - 1))     // character index is not equal to max
        {

            CharacterNumber++;

            Character[CharacterNumber].gameObject.SetActive(true);
            Character[CharacterNumber - 1].gameObject.SetActive(false);

        }
        else       //character index is equal to the max
        {

            Character[CharacterNumber].gameObject.SetActive(false);
            CharacterNumber = 0;

            Character[CharacterNumber].gameObject.SetActive(true);

        }
    }

    // Select the previous card
    public void PreviousCharacter()
    {
        // Going back from 0 wraps to the last index.
        if (CharacterNumber != 0)
        {
            CharacterNumber--;

            Character[CharacterNumber].gameObject.SetActive(true);
            Character[CharacterNumber + 1].gameObject.SetActive(false);

        }
        else
        {
            Character[CharacterNumber].gameObject.SetActive(false);

            CharacterNumber = (Character.Length - 1);
            Character[CharacterNumber].gameObject.SetActive(true);
        }
    }

    public void BuyCharacter()
    {

        // Example: Money 100 and price 60 leaves 40 saved, marks the character owned and makes it
        // the selected one.
        if (Money >= CharacterPrice[CharacterNumber])
        {
            audio.clip = BuySound;
            audio.Play();

            Money = Money - CharacterPrice[CharacterNumber];
            PlayerPrefs.SetInt("MoneyCount", Money);   // money - the cost of the character
            PlayerPrefs.SetInt("IsCharacterBought?" + CharacterNumber, 1);
            PlayerPrefs.SetInt("SelectedCharacter", CharacterNumber);   //set the selected character

            CharacterBought[CharacterNumber] = 1;

        }
        else
        {
            // When money is short, the warning panel replaces the menu panel.
            NotEnoughMoney.gameObject.SetActive(true);
            MenuPanel.gameObject.SetActive(false);
        }
    }

    public void SelectedCharacter()
    {

        PlayerPrefs.SetInt("SelectedCharacter", CharacterNumber);   //set the selected character

    }

    void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt("NoAds", 0) == 1)
        {
            AdmobAd.Instance().ShowInterstitialAd();
            AdmobAd.Instance().LoadInterstitialAd(true);
        }
    }

    public void Back()
    {
        loadingImage.gameObject.SetActive(true);
        // Loads the scene at build index 0 after showing the loading image.
        Application.LoadLevel(0);
    }


    public void ShowUnityAd(string zone = "rewardedVideo") //ShowRewardedVideo
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackHandler;
        // Nothing happens unless the zone is ready and the SDK is initialized; the result is
        // delivered to AdCallbackHandler.
        if (Advertisement.IsReady(zone) && Advertisement.isInitialized)
        {
            Advertisement.Show(zone, options); //show placement ads when player wants to.
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        }

    }

    void AdCallbackHandler(ShowResult optionsResult) //rewarded video result handling
    {
        switch (optionsResult)
        {
            case ShowResult.Finished:

                // Adds 20 to the saved balance rather than to Money, which Update overwrites from
                // PlayerPrefs anyway.
                PlayerPrefs.SetInt("MoneyCount", PlayerPrefs.GetInt("MoneyCount", 0) + 20);

                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped");

                break;
            case ShowResult.Failed:

                Debug.Log("Ad failed");
                break;
        }
    }

    public void CharacterPurchasingResult()
    {
        Debug.Log("wtf");
        
        // Reads per-character keys numbered from 1, unlike the zero-based keys Update uses, and
        // writes eleven fixed slots, so it needs at least eleven characters.
        CharacterBought[0] = PlayerPrefs.GetInt("IsCharacter1Bought?", 1);
        CharacterBought[1] = PlayerPrefs.GetInt("IsCharacter2Bought?", 0);
        CharacterBought[2] = PlayerPrefs.GetInt("IsCharacter3Bought?", 0);
        CharacterBought[3] = PlayerPrefs.GetInt("IsCharacter4Bought?", 0);
        CharacterBought[4] = PlayerPrefs.GetInt("IsCharacter5Bought?", 0);
        CharacterBought[5] = PlayerPrefs.GetInt("IsCharacter6Bought?", 0);
        CharacterBought[6] = PlayerPrefs.GetInt("IsCharacter7Bought?", 0);
        CharacterBought[7] = PlayerPrefs.GetInt("IsCharacter8Bought?", 0);
        CharacterBought[8] = PlayerPrefs.GetInt("IsCharacter9Bought?", 0);
        CharacterBought[9] = PlayerPrefs.GetInt("IsCharacter10Bought?", 0);
        CharacterBought[10] = PlayerPrefs.GetInt("IsCharacter11Bought?", 0);
    }
}
