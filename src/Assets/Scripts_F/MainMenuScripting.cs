/*
 * Runs the main menu scene. A single string-driven button handler switches between the menu,
 * settings, quit, store and costume panels, and runs the browse, buy and equip flow for pistols,
 * rifles, shotguns, vehicles and costumes. Wallet totals, ownership flags, equipped indices and
 * the control choice are kept in PlayerPrefs, while static fields expose the equipped indices and
 * sound flags to other scripts. Buttons changes prefs and panel state when a button is clicked.
 * Update then rereads the prefs every frame to refresh the wallet labels, the control toggles and
 * the Equipped badge, replacing whatever button state the last click left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Expects an AudioSource on the same GameObject for the menu music. Every panel, button, label and
/// price array must be assigned in the inspector. The two control toggles also need Animator
/// components with a "selected" bool.
/// </summary>
public class MainMenuScripting : MonoBehaviour {

    /// <summary>
    /// Static handle to the live menu component. It is assigned in Start, so before Start has run
    /// it holds null or whatever an earlier scene stored.
    /// </summary>
    public static MainMenuScripting instance;
    /// <summary>
    /// When this is true as Start runs, the menu opens straight on the store's pistol page instead
    /// of the main panel. Start then clears it, so the next load shows the main menu again. It has
    /// to be set from outside before the scene loads.
    /// </summary>
    public static bool IsStore;
    /// <summary>
    /// Music and Sound are reset to true on every Start and flipped by the Music and Sound buttons.
    /// Because they are static, their values can still be read after the scene changes.
    /// </summary>
    public static bool Music;
    public static bool Sound;
    /// <summary>
    /// Equipped index for each category. Each is loaded from the PIndex, RIndex, SIndex, VIndex or
    /// CIndex pref when its page opens, and updated by the equip buttons. Update compares them with
    /// the browsing indices to decide where the Equipped badge shows.
    /// </summary>
    public static int CurrentCar;
    public static int CurrentPistol;
    public static int CurrentRifle;
    public static int CurrentShotgun;
    public static int CurrentCostume;
    /// <summary>
    /// MainCamSprites needs at least two children. Child 0 is switched on with the store, settings
    /// and quit panels, and child 1 with the costume panel.
    /// </summary>
    public GameObject MainMenuPanel, LoadingScreen, StorePanel, RolePanel, SettingsPanel, InAppCashPanel, InAppGoldPanel, QuitPanel, MainCamSprites;
    public GameObject steeringControl;
    public GameObject ButtonControl;
    public GameObject SetControlsPanel;
    public GameObject MusicButton;
    public GameObject SoundButton;
    /// <summary>
    /// Each category object holds one child per model, and the browsing index picks the visible
    /// child. The handlers show one child and hide its neighbour rather than looping over all of
    /// them, so at most one model per page is meant to be active.
    /// </summary>
    public GameObject Pistols, Rifles, Shotguns, Vehicles, Items;
    /// <summary>
    /// Objects with the 2 suffix belong to the costume page. The others are shared by every store
    /// category page, so switching pages reuses the same Buy, Equip and Equipped objects.
    /// </summary>
    public GameObject NextButton, NextButton2, PrevButton, PrevButton2, BuyButton, BuyButton2, EquipButton, EquipButton2, Equipped, Equipped2, Costumes;
    /// <summary>
    /// Browsing positions within each category, separate from the equipped statics. They start at 0
    /// and are kept within 0..2 (0..1 for shotguns): the Next and Prev buttons are disabled at the
    /// ends, and each Prev branch clamps the value at 0.
    /// </summary>
    int PIndex, RIndex, SIndex, VIndex, CIndex;
    /// <summary>
    /// The SModel labels show the price of the store model on screen, and the RModel labels show
    /// the price of the costume on screen. The Total labels are two copies each of the TotalCash
    /// and TotalCoins prefs, rewritten every frame.
    /// </summary>
    public Text SModelCashCost, RModelCashCost, TotalCashCost, TotalCashCost2;
    public Text SModelGoldCost, RModelGoldCost, TotalGoldCost, TotalGoldCost2;
    /// <summary>
    /// Prices set in the inspector, indexed by the browsing index, so each array needs at least
    /// three entries, and the shotgun arrays at least two. A successful purchase sets the entry to
    /// 0 in memory.
    /// </summary>
    public int[] PModelCashCostArray, RModelCashCostArray, SModelCashCostArray, VModelCashCostArray, CModelCashCostArray;
    public int[] PModelGoldCostArray, RModelGoldCostArray, SModelGoldCostArray, VModelGoldCostArray, CModelGoldCostArray;
    /// <summary>
    /// Index 0 holds the on sprite and index 1 the off sprite, for both arrays.
    /// </summary>
    public Sprite[] musicOnOff;
    public Sprite[] soundOnOff;
    /// <summary>
    /// Address opened by the Rate button through Application.OpenURL.
    /// </summary>
    public string RateUs;

	// Use this for initialization
	void Start () {

        
        // Both flags are forced on at every Start, so the menu music plays whenever this scene
        // loads, whatever was toggled before.
        Music = true;
        Sound = true;
        // The button sprites are set to match the forced-on flags, so the toggles start showing
        // the on state.
        MusicButton.GetComponent<Button>().image.sprite = Music ? musicOnOff[0] : musicOnOff[1];
        SoundButton.GetComponent<Button>().image.sprite = (Sound ? soundOnOff[0] : soundOnOff[1]);
        if (Music)
        {
            GetComponent<AudioSource>().Play();
        }
        else
        {
            GetComponent<AudioSource>().Stop();
        }
        // Marks the pistol as owned for the game manager. Rifle and shotgun ownership is instead
        // copied from prefs in Update.
        GameManagerScript.OwnPistol = true;
        instance = this;
        // Restores normal game speed. Invoke, used by the Play branch, runs on scaled time, so a
        // timeScale of 0 would hold StartGame back indefinitely.
        Time.timeScale = 1;

        // Store entry path: the main panel is hidden, the pistol page opens, and the banner is
        // hidden. The index fields are still 0 here, so pistol child 0 is the one referenced.
        if (IsStore)
        {
            MainMenuPanel.SetActive(false);
            StorePanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            Pistols.SetActive(true);
            MainCamSprites.transform.GetChild(0).gameObject.SetActive(true);
            IsStore = false;
            AdsManager.Instance.HideBanner();
        }
        else
        {
   
            // Normal entry shows the centred top banner. The Back branches restore this same
            // banner when returning to the main panel.
            AdsManager.Instance.ShowBannerAtTopCentre();

        }


        // The loop variable only picks the prefs key. The price shown comes from the browsing
        // indices, which are still 0 at this point. So if any slot from 0 to 2 is owned, the buy
        // button is hidden and model 0's price is written. For example, with only PModels2 set,
        // BuyButton is hidden and SModelCashCost shows PModelCashCostArray[0]. Later matches
        // overwrite the same labels.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerPrefs.GetInt("PModels" + i) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
            }
            if (PlayerPrefs.GetInt("RModels" + i) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = RModelCashCostArray[RIndex].ToString();
                SModelGoldCost.text = RModelGoldCostArray[RIndex].ToString();
            }
            if (PlayerPrefs.GetInt("VModels" + i) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = VModelCashCostArray[VIndex].ToString();
                SModelGoldCost.text = VModelGoldCostArray[VIndex].ToString();
            }
			// Costume ownership drives the second buy button and the RModel labels, which belong
			// to the costume page.
			if (PlayerPrefs.GetInt("CModels" + i) == 1)
			{
				BuyButton2.SetActive(false);
				RModelCashCost.text = CModelCashCostArray[CIndex].ToString();
				RModelGoldCost.text = CModelGoldCostArray[CIndex].ToString();
			}
        }
		// Shotguns have only two slots, so this loop stops at index 1.
		for (int i = 0; i < 2; i++)
		{
			if (PlayerPrefs.GetInt("SModels" + i) == 1)
			{
				BuyButton.SetActive(false);
				SModelCashCost.text = SModelCashCostArray[SIndex].ToString();
				SModelGoldCost.text = SModelGoldCostArray[SIndex].ToString();
			}
		}
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The wallet labels are rebuilt from prefs every frame, so any code that changes TotalCash
        // or TotalCoins shows up without a direct call. A missing key reads as 0.
        TotalCashCost.text = PlayerPrefs.GetInt("TotalCash").ToString();
        TotalCashCost2.text = PlayerPrefs.GetInt("TotalCash").ToString();
        TotalGoldCost.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        TotalGoldCost2.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        // The chosen control scheme's toggle is made non-interactable and marked selected through
        // its Animator. If neither pref is set, both toggles stay interactable and unselected.
        if (PlayerPrefs.GetInt("SteeringControl") == 1)
        {
            steeringControl.GetComponent<Button>().interactable = false;
            steeringControl.GetComponent<Animator>().SetBool("selected", true);
        }
        else
        {
            steeringControl.GetComponent<Button>().interactable = true;
            steeringControl.GetComponent<Animator>().SetBool("selected", false);
        }
        if (PlayerPrefs.GetInt("ButtonControl") == 1)
        {
            ButtonControl.GetComponent<Button>().interactable = false;
            ButtonControl.GetComponent<Animator>().SetBool("selected", true);
        }
        else
        {
            ButtonControl.GetComponent<Button>().interactable = true;
            ButtonControl.GetComponent<Animator>().SetBool("selected", false);
        }
        // These flags only ever go from false to true here. A rifle or shotgun purchase sets the
        // pref, and the next frame copies it into GameManagerScript.
        if (PlayerPrefs.GetInt("OwnShotgun") == 1)
        {
            GameManagerScript.OwnShotgun = true;
        }
        if (PlayerPrefs.GetInt("OwnRifle") == 1)
        {
            GameManagerScript.OwnRifle = true;
        }

        // For each category page, while it is open and the browsed model is the equipped one, Buy
        // and Equip are hidden and the badge is shown, overriding the handler's choice every
        // frame. While the page is closed, the browsed child is hidden, so reopening at another
        // index does not leave the old model showing next to the new one.
        if (Pistols.activeSelf)
        {
            if (CurrentPistol == PIndex)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }
        }
        else
        {
            Pistols.transform.GetChild(PIndex).gameObject.SetActive(false);
        }
        if (Rifles.activeSelf)
        {
            // Rifles and shotguns also require ownership. RIndex and SIndex read 0 from prefs
            // before anything is bought, and without this check model 0 would show as equipped.
            if (CurrentRifle == RIndex && GameManagerScript.OwnRifle)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }
        }
        else
        {
            Rifles.transform.GetChild(RIndex).gameObject.SetActive(false);
        }
        if (Shotguns.activeSelf)
        {
            if(CurrentShotgun == SIndex && GameManagerScript.OwnShotgun)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }
        }
        else
        {
            Shotguns.transform.GetChild(SIndex).gameObject.SetActive(false);
        }
        if (Vehicles.activeSelf)
        {
            if(CurrentCar == VIndex)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }
        }
        else
        {
            Vehicles.transform.GetChild(VIndex).gameObject.SetActive(false);
        }
        // The costume page follows the same rule with its own button set and CurrentCostume.
        if (Costumes.activeSelf)
        {
            if (CurrentCostume == CIndex)
            {
                BuyButton2.SetActive(false);
                EquipButton2.SetActive(false);
                Equipped2.SetActive(true);
            }
            else
            {
                Equipped2.SetActive(false);
            }
        }
        else
        {
            Costumes.transform.GetChild(CIndex).gameObject.SetActive(false);
        }
        // The price tags are shown exactly when the matching Buy button is, which hides them on
        // owned and equipped models. This runs after the checks above, so a Buy button they just
        // hid also hides its prices in the same frame.
        if (BuyButton.activeSelf)
        {
            SModelCashCost.transform.parent.gameObject.SetActive(true);
            SModelGoldCost.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            SModelCashCost.transform.parent.gameObject.SetActive(false);
            SModelGoldCost.transform.parent.gameObject.SetActive(false);
        }
        if (BuyButton2.activeSelf)
        {
            RModelCashCost.transform.parent.gameObject.SetActive(true);
            RModelGoldCost.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            RModelCashCost.transform.parent.gameObject.SetActive(false);
            RModelGoldCost.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds 2 coins to the stored balance. For example, 5 coins becomes 7, and Update shows the new
    /// total on the next frame.
    /// </summary>
    public void Rewarded()
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 2);
    }

    /// <summary>
    /// Single handler for every menu button, each passing its own name. The names are compared one
    /// after another, and because they are distinct at most one branch runs per call. An unknown
    /// name does nothing.
    /// </summary>
    public void Buttons (string btnName)
    {
        if (btnName == "Play")
        {
            // The loading screen appears at once, and StartGame follows 3 seconds of scaled time
            // later. The ad calls run immediately.
            LoadingScreen.SetActive(true);
            Invoke("StartGame", 3);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.nativeaddLarge();
            AdsManager.Instance.ShowBannerAtTop();
        }
        if (btnName == "Quit")
        {
            // Opening the quit prompt hides the main panel and shows camera sprite child 0, the
            // same as the store and settings panels.
            QuitPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            MainCamSprites.transform.GetChild(0).gameObject.SetActive(true);
            AdsManager.Instance.ShowAppLovin();
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.ShowBannerAtTop();
            AdsManager.Instance.nativeaddLarge();
        }
        if (btnName == "Yes")
        {
            // Application.Quit closes the built player. It has no effect inside the editor.
            Application.Quit();
        }
        if (btnName == "No")
        {
            // Declining the quit prompt returns to the main panel, destroys the large native ad
            // and restores the centred banner.
            QuitPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.Nativealargedestroy();
            AdsManager.Instance.ShowBannerAtTopCentre();
        }
        if (btnName == "Rate")
        {
            Application.OpenURL(RateUs);
        }
        if (btnName == "Settings")
        {
            // Settings reuses the same ad sequence as the quit prompt: hide the banner, show it at
            // the top, then show the large native ad.
            SettingsPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            MainCamSprites.transform.GetChild(0).gameObject.SetActive(true);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.ShowBannerAtTop();
            AdsManager.Instance.nativeaddLarge();
        }
        if (btnName == "BackSettings")
        {
            // Unlike QuitSettings, this path also shows the centred banner again after destroying
            // the native ad.
            SettingsPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.Nativealargedestroy();
            AdsManager.Instance.ShowBannerAtTopCentre();
        }

        if (btnName == "Store")
        {
            // Store opens on the pistol page. The vehicle animator flag is cleared, and Next and
            // Prev are re-enabled before the bounds checks below switch one of them off.
            StorePanel.GetComponent<Animator>().SetBool("vehicle", false);
            BuyButton.SetActive(true);
            NextButton.GetComponent<Button>().interactable = true;
            PrevButton.GetComponent<Button>().interactable = true;
            MainMenuPanel.SetActive(false);
            StorePanel.SetActive(true);
            Pistols.SetActive(true);
            MainCamSprites.transform.GetChild(0).gameObject.SetActive(true);
            // The browsing and equipped indices come from the same PIndex pref, so the store opens
            // on the equipped pistol and the Equipped branch below is always taken.
            PIndex = PlayerPrefs.GetInt("PIndex");
            CurrentPistol = PlayerPrefs.GetInt("PIndex");
            Pistols.transform.GetChild(PIndex).gameObject.SetActive(true);
            if (CurrentPistol == PIndex)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }

            // Index 0 is the starter pistol: its ownership flag is written here, so it never needs
            // buying. EquipButton is switched back on here, but Update hides it again on the next
            // frame while this pistol is the equipped one.
            if (PIndex <= 0)
            {
                PlayerPrefs.SetInt("PModels0", 1);
                PrevButton.GetComponent<Button>().interactable = false;
                PIndex = 0;
                EquipButton.SetActive(true);
                BuyButton.SetActive(false);
            }
            // Index 2 is the last pistol. For example, PIndex 2 disables Next, while PIndex 1
            // leaves both arrows enabled.
            if (PIndex > 1)
            {
                NextButton.GetComponent<Button>().interactable = false;
            }
            if (PlayerPrefs.GetInt("PModels" + PIndex) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
            }
            AdsManager.Instance.HideBanner();
        }
        if (btnName == "Role")
        {
            MainMenuPanel.SetActive(false);
            RolePanel.SetActive(true);
            Costumes.SetActive(true);
            MainCamSprites.transform.GetChild(1).gameObject.SetActive(true);
            // The costume page follows the pistol flow, using the CIndex pref and the second
            // button set. Costume 0 is granted free in the same way.
            CIndex = PlayerPrefs.GetInt("CIndex");
            CurrentCostume = PlayerPrefs.GetInt("CIndex");
            Costumes.transform.GetChild(CIndex).gameObject.SetActive(true);
            if (CurrentCostume == CIndex)
            {
                BuyButton2.SetActive(false);
                EquipButton2.SetActive(false);
                Equipped2.SetActive(true);
            }
            else
            {
                Equipped2.SetActive(false);
            }
            if (CIndex <= 0)
            {
                PlayerPrefs.SetInt("CModels0", 1);
                PrevButton2.GetComponent<Button>().interactable = false;
                CIndex = 0;
                EquipButton2.SetActive(true);
                BuyButton2.SetActive(false);
            }
            if (PlayerPrefs.GetInt("CModels" + CIndex) == 1)
            {
                BuyButton2.SetActive(false);
                RModelCashCost.text = CModelCashCostArray[CIndex].ToString();
                RModelGoldCost.text = CModelGoldCostArray[CIndex].ToString();
            }
            // Costumes also stop at index 2, so Next is disabled there.
            if (CIndex > 1)
            {
                NextButton2.GetComponent<Button>().interactable = false;
            }
            AdsManager.Instance.ShowBannerAtTop();
        }



        if (btnName == "BackStore")
        {
            // All category pages are deactivated, so Update's closed-page branch hides each
            // browsed model on the following frames.
            StorePanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            Pistols.SetActive(false);
            Rifles.SetActive(false);
            Shotguns.SetActive(false);
            Vehicles.SetActive(false);
            Items.SetActive(false);
            AdsManager.Instance.ShowAppLovin();
            AdsManager.Instance.ShowBannerAtTopCentre();
        }
        if  (btnName == "BackRole")
        {
            // Leaving the costume page also hides camera sprite child 1, which only this page
            // uses.
            RolePanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            MainCamSprites.transform.GetChild(1).gameObject.SetActive(false);
            Costumes.SetActive(false);
            AdsManager.Instance.HideBanner();
            AdsManager.Instance.ShowBannerAtTopCentre();
        }
        if (btnName == "Pistols")
        {
            StorePanel.GetComponent<Animator>().SetBool("vehicle", false);
            Pistols.SetActive(true);
            Rifles.SetActive(false);
            Shotguns.SetActive(false);
            Vehicles.SetActive(false);
            Items.SetActive(false);
            NextButton.GetComponent<Button>().interactable = true;
            PrevButton.GetComponent<Button>().interactable = true;
            // The price labels are filled from the stored PIndex before the PIndex field itself is
            // reloaded. Both read the same pref, so they agree.
            SModelCashCost.text = PModelCashCostArray[PlayerPrefs.GetInt("PIndex")].ToString();
            SModelGoldCost.text = PModelGoldCostArray[PlayerPrefs.GetInt("PIndex")].ToString();
            PIndex = PlayerPrefs.GetInt("PIndex");
            CurrentPistol = PlayerPrefs.GetInt("PIndex");
            Pistols.transform.GetChild(PlayerPrefs.GetInt("PIndex")).gameObject.SetActive(true);
            if (PIndex > 1)
            {
                NextButton.GetComponent<Button>().interactable = false;
            }
            if (PIndex <= 0)
            {
                PrevButton.GetComponent<Button>().interactable = false;
            }
            // Owned pistols show Equip instead of Buy. Update then swaps Equip for the badge if
            // the pistol is the equipped one.
            if (PlayerPrefs.GetInt("PModels" + PIndex) == 1)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
                SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
            }
            else
            {
                BuyButton.SetActive(true);
                EquipButton.SetActive(false);
            }
        }
        if (btnName == "Rifles")
        {
            StorePanel.GetComponent<Animator>().SetBool("vehicle", false);
            BuyButton.SetActive(true);
            Pistols.SetActive(false);
            Rifles.SetActive(true);
            Shotguns.SetActive(false);
            Vehicles.SetActive(false);
            Items.SetActive(false);
            NextButton.GetComponent<Button>().interactable = true;
            PrevButton.GetComponent<Button>().interactable = true;
            SModelCashCost.text = RModelCashCostArray[PlayerPrefs.GetInt("RIndex")].ToString();
            SModelGoldCost.text = RModelGoldCostArray[PlayerPrefs.GetInt("RIndex")].ToString();
            RIndex = PlayerPrefs.GetInt("RIndex");
            CurrentRifle = PlayerPrefs.GetInt("RIndex");
            Rifles.transform.GetChild(RIndex).gameObject.SetActive(true);
            // The rifle page also reloads the shotgun index and activates that shotgun child.
            // Because the shotgun page stays inactive, Update hides that child again on the next
            // frame.
            SIndex = PlayerPrefs.GetInt("SIndex");
            CurrentShotgun = PlayerPrefs.GetInt("SIndex");
            Shotguns.transform.GetChild(SIndex).gameObject.SetActive(true);
            // The equipped check requires ownership because RIndex reads 0 even before any rifle
            // is bought.
            if (CurrentRifle == RIndex && GameManagerScript.OwnRifle)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else
            {
                Equipped.SetActive(false);
            }
            if (RIndex > 1)
            {
                NextButton.GetComponent<Button>().interactable = false;
            }
            if (RIndex <= 0)
            {
                PrevButton.GetComponent<Button>().interactable = false;
                RIndex = 0;
            }
            if (PlayerPrefs.GetInt("RModels" + RIndex) == 1)
            {
                BuyButton.SetActive(false);
                EquipButton.SetActive(true);
                SModelCashCost.text = RModelCashCostArray[RIndex].ToString();
                SModelGoldCost.text = RModelGoldCostArray[RIndex].ToString();
            }
            else
            {
                BuyButton.SetActive(true);
                EquipButton.SetActive(false);
            }
        }
        if (btnName == "Shotguns")
        {
            StorePanel.GetComponent<Animator>().SetBool("vehicle", false);
            BuyButton.SetActive(true);
            Pistols.SetActive(false);
            Rifles.SetActive(false);
            Shotguns.SetActive(true);
            Vehicles.SetActive(false);
            Items.SetActive(false);
            NextButton.GetComponent<Button>().interactable = true;
            PrevButton.GetComponent<Button>().interactable = true;
            SModelCashCost.text = SModelCashCostArray[PlayerPrefs.GetInt("SIndex")].ToString();
            SModelGoldCost.text = SModelGoldCostArray[PlayerPrefs.GetInt("SIndex")].ToString();
            SIndex = PlayerPrefs.GetInt("SIndex");
            CurrentShotgun = PlayerPrefs.GetInt("SIndex");

			// Both shotgun models are hidden first, so only the one at SIndex stays visible,
			// whatever was left active before.
			Shotguns.transform.GetChild(0).gameObject.SetActive(false);
			Shotguns.transform.GetChild(1).gameObject.SetActive(false);
			Shotguns.transform.GetChild(SIndex).gameObject.SetActive(true);

            // Shotguns only have indices 0 and 1, so Next is disabled from 1 instead of from 2.
            if (SIndex > 0)
            {
                NextButton.GetComponent<Button>().interactable = false;
            }
            if (SIndex <= 0)
            {
                PrevButton.GetComponent<Button>().interactable = false;
            }
            if (PlayerPrefs.GetInt("SModels" + SIndex) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = SModelCashCostArray[SIndex].ToString();
                SModelGoldCost.text = SModelGoldCostArray[SIndex].ToString();
            }
        }
        if (btnName == "Vehicles")
        {
            // The vehicle flag on the store's Animator is set only for this page, and every other
            // page clears it.
            StorePanel.GetComponent<Animator>().SetBool("vehicle", true);
            BuyButton.SetActive(true);
            Pistols.SetActive(false);
            Rifles.SetActive(false);
            Shotguns.SetActive(false);
            Vehicles.SetActive(true);
            Items.SetActive(false);
            NextButton.GetComponent<Button>().interactable = true;
            PrevButton.GetComponent<Button>().interactable = true;
            SModelCashCost.text = VModelCashCostArray[PlayerPrefs.GetInt("VIndex")].ToString();
            SModelGoldCost.text = VModelGoldCostArray[PlayerPrefs.GetInt("VIndex")].ToString();
            VIndex = PlayerPrefs.GetInt("VIndex");
            CurrentCar = PlayerPrefs.GetInt("VIndex");
            Vehicles.transform.GetChild(VIndex).gameObject.SetActive(true);
            if (VIndex > 1)
            {
                NextButton.GetComponent<Button>().interactable = false;
            }
            if (VIndex <= 0)
            {
                PrevButton.GetComponent<Button>().interactable = false;
                VIndex = 0;
            }
            if (PlayerPrefs.GetInt("VModels" + VIndex) == 1)
            {
                BuyButton.SetActive(false);
                SModelCashCost.text = VModelCashCostArray[VIndex].ToString();
                SModelGoldCost.text = VModelGoldCostArray[VIndex].ToString();
            }
        }
        if (btnName == "Items")
        {
            // The Items page has no browsing index. Its purchases go through BuyHealthPack and
            // BuyToolKit.
            StorePanel.GetComponent<Animator>().SetBool("vehicle", false);
            Pistols.SetActive(false);
            Rifles.SetActive(false);
            Shotguns.SetActive(false);
            Vehicles.SetActive(false);
            Items.SetActive(true);
        }
        // Next acts on whichever store page is open, checked in the order pistols, rifles,
        // shotguns, vehicles. Each branch steps the index up, updates the arrows, swaps the
        // visible child, then chooses Buy or Equip from the ownership pref. Disabling Next at the
        // last index keeps GetChild within the children that exist.
        if (btnName == "StoreNext")
        {
            if (Pistols.activeSelf)
            {
                PIndex++;
                if (PIndex > 1)
                {
                    NextButton.GetComponent<Button>().interactable = false;
                }
                if (CurrentPistol == PIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                PrevButton.GetComponent<Button>().interactable = true;
                Pistols.transform.GetChild(PIndex).gameObject.SetActive(true);
                Pistols.transform.GetChild(PIndex - 1).gameObject.SetActive(false);
                // BuyButton is turned back on before the ownership check, undoing the Equipped
                // branch above. Update restores the badge state on the next frame when the model
                // is equipped.
                BuyButton.SetActive(true);
                if (PlayerPrefs.GetInt("PModels" + PIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    // PModelIndex stores the last owned pistol browsed to. It is separate from the
                    // PIndex pref, which tracks the equipped pistol.
                    PlayerPrefs.SetInt("PModelIndex", PIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                    SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
                }
            }
            else if (Rifles.activeSelf)
            {
                RIndex++;
                if (RIndex > 1)
                {
                    NextButton.GetComponent<Button>().interactable = false;
                }
                if (CurrentRifle == RIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                PrevButton.GetComponent<Button>().interactable = true;
                Rifles.transform.GetChild(RIndex).gameObject.SetActive(true);
                Rifles.transform.GetChild(RIndex - 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("RModels" + RIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("RModelIndex", RIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = RModelCashCostArray[RIndex].ToString();
                    SModelGoldCost.text = RModelGoldCostArray[RIndex].ToString();
                }
            }
            else if (Shotguns.activeSelf)
            {
                // Shotguns have two models, so one step from 0 reaches the end and disables Next.
                SIndex++;
                if (SIndex > 0)
                {
                    NextButton.GetComponent<Button>().interactable = false;
                }
                if (CurrentShotgun == SIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                PrevButton.GetComponent<Button>().interactable = true;
                Shotguns.transform.GetChild(SIndex).gameObject.SetActive(true);
                Shotguns.transform.GetChild(SIndex - 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("SModels" + SIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("SModelIndex", SIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = SModelCashCostArray[SIndex].ToString();
                    SModelGoldCost.text = SModelGoldCostArray[SIndex].ToString();
                }
            }
            else if (Vehicles.activeSelf)
            {
                VIndex++;
                if (VIndex > 1)
                {
                    NextButton.GetComponent<Button>().interactable = false;
                }
                if (CurrentCar == VIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                PrevButton.GetComponent<Button>().interactable = true;
                Vehicles.transform.GetChild(VIndex).gameObject.SetActive(true);
                Vehicles.transform.GetChild(VIndex - 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("VModels" + VIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("VModelIndex", VIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = VModelCashCostArray[VIndex].ToString();
                    SModelGoldCost.text = VModelGoldCostArray[VIndex].ToString();
                }
            }
        }
        // Prev mirrors Next: step down, clamp at 0 and disable Prev there, enable Next, show the
        // new child and hide the one at index + 1.
        if (btnName == "StorePrev")
        {
            if (Pistols.activeSelf)
            {
                PIndex--;
                // Stepping back to pistol 0 grants it free, as the Store branch does. The price
                // labels are set to the index itself, 0, and the owned branch below leaves them at
                // that.
                if (PIndex <= 0)
                {
                    PlayerPrefs.SetInt("PModels0", 1);
                    PrevButton.GetComponent<Button>().interactable = false;
                    PIndex = 0;
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    SModelCashCost.text = PIndex.ToString();
                    SModelGoldCost.text = PIndex.ToString();
                }
                if (CurrentPistol == PIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                NextButton.GetComponent<Button>().interactable = true;
                Pistols.transform.GetChild(PIndex).gameObject.SetActive(true);
                Pistols.transform.GetChild(PIndex + 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("PModels" + PIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("PModelIndex", PIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                    SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
                }
            }
            else if (Rifles.activeSelf)
            {
                RIndex--;
                // The clamp stops a Prev press at 0 from going negative. For example, RIndex goes
                // from 0 to -1 and back to 0, then child 0 is shown and child 1 hidden.
                if (RIndex <= 0)
                {
                    PrevButton.GetComponent<Button>().interactable = false;
                    RIndex = 0;
                }
                if (CurrentRifle == RIndex && GameManagerScript.OwnRifle)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                NextButton.GetComponent<Button>().interactable = true;
                Rifles.transform.GetChild(RIndex).gameObject.SetActive(true);
                Rifles.transform.GetChild(RIndex + 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("RModels" + RIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("RModelIndex", RIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = RModelCashCostArray[RIndex].ToString();
                    SModelGoldCost.text = RModelGoldCostArray[RIndex].ToString();
                }
            }
            else if (Shotguns.activeSelf)
            {
                SIndex--;
                if (SIndex <= 0)
                {
                    PrevButton.GetComponent<Button>().interactable = false;
                    SIndex = 0;
                }
                if (CurrentShotgun == SIndex && GameManagerScript.OwnShotgun)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                NextButton.GetComponent<Button>().interactable = true;
                Shotguns.transform.GetChild(SIndex).gameObject.SetActive(true);
                Shotguns.transform.GetChild(SIndex + 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("SModels" + SIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("SModelIndex", SIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = SModelCashCostArray[SIndex].ToString();
                    SModelGoldCost.text = SModelGoldCostArray[SIndex].ToString();
                }
            }
            else if (Vehicles.activeSelf)
            {
                VIndex--;
                if (VIndex <= 0)
                {
                    PrevButton.GetComponent<Button>().interactable = false;
                    VIndex = 0;
                }
                if (CurrentCar == VIndex)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(false);
                    Equipped.SetActive(true);
                }
                else
                {
                    Equipped.SetActive(false);
                }
                NextButton.GetComponent<Button>().interactable = true;
                Vehicles.transform.GetChild(VIndex).gameObject.SetActive(true);
                Vehicles.transform.GetChild(VIndex + 1).gameObject.SetActive(false);
                if (PlayerPrefs.GetInt("VModels" + VIndex) == 1)
                {
                    BuyButton.SetActive(false);
                    EquipButton.SetActive(true);
                    PlayerPrefs.SetInt("VModelIndex", VIndex);
                }
                else
                {
                    BuyButton.SetActive(true);
                    EquipButton.SetActive(false);
                    SModelCashCost.text = VModelCashCostArray[VIndex].ToString();
                    SModelGoldCost.text = VModelGoldCostArray[VIndex].ToString();
                }
            }
        }
        // A purchase needs both currencies at once: the cash price is compared with TotalCash and
        // the gold price with TotalCoins.
        if (btnName == "BuyStore")
        {
            if (Pistols.activeSelf)
            {
                // Worked case: with 500 cash and 3 coins, and a price of 300 cash and 5 gold, this
                // test fails. The cash test below is also false because 500 is not below 300, so
                // the gold panel opens.
                if (PlayerPrefs.GetInt("TotalCash") >= PModelCashCostArray[PIndex] && PlayerPrefs.GetInt("TotalCoins") >= PModelGoldCostArray[PIndex])
                {
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    PlayerPrefs.SetInt("PModels" + PIndex, 1);

                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - PModelGoldCostArray[PIndex]);
                    PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - PModelCashCostArray[PIndex]);
                    // Buying writes PIndex, the pref the store reopens on, but leaves
                    // CurrentPistol unchanged. The model only becomes equipped after EquipStore.
                    PlayerPrefs.SetInt("PIndex", PIndex);
                    // Zeroing both prices makes the labels read 0 for this model for as long as
                    // this component exists.
                    PModelGoldCostArray[PIndex] = 0;
                    PModelCashCostArray[PIndex] = 0;
                    SModelCashCost.text = PModelCashCostArray[PIndex].ToString();
                    SModelGoldCost.text = PModelGoldCostArray[PIndex].ToString();
                }
                else if (PlayerPrefs.GetInt("TotalCash") < PModelCashCostArray[PIndex])
                {
                    // Only one shortage panel opens. Cash is checked first, so if both currencies
                    // are short the cash panel shows.
                    InAppCashPanel.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("TotalCoins") < PModelGoldCostArray[PIndex])
                {
                    InAppGoldPanel.SetActive(true);
                }
            }
            else if (Rifles.activeSelf)
            {
                if (PlayerPrefs.GetInt("TotalCash") >= RModelCashCostArray[RIndex] && PlayerPrefs.GetInt("TotalCoins") >= RModelGoldCostArray[RIndex])
                {
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    // Update copies the OwnRifle pref into GameManagerScript.OwnRifle on the next
                    // frame.
                    PlayerPrefs.SetInt("OwnRifle", 1);
                    PlayerPrefs.SetInt("RModels" + RIndex, 1);

                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - RModelGoldCostArray[RIndex]);
                    PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - RModelCashCostArray[RIndex]);
                    PlayerPrefs.SetInt("RIndex", RIndex);
                    RModelGoldCostArray[RIndex] = 0;
                    RModelCashCostArray[RIndex] = 0;
                    SModelCashCost.text = RModelCashCostArray[RIndex].ToString();
                    SModelGoldCost.text = RModelGoldCostArray[RIndex].ToString();
                }
                else if (PlayerPrefs.GetInt("TotalCash") < RModelCashCostArray[RIndex])
                {
                    InAppCashPanel.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("TotalCoins") < RModelGoldCostArray[RIndex])
                {
                    InAppGoldPanel.SetActive(true);
                }
            }
            else if (Shotguns.activeSelf)
            {
                if (PlayerPrefs.GetInt("TotalCash") >= SModelCashCostArray[SIndex] && PlayerPrefs.GetInt("TotalCoins") >= SModelGoldCostArray[SIndex])
                {
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    // Update copies the OwnShotgun pref into GameManagerScript.OwnShotgun in the
                    // same way.
                    PlayerPrefs.SetInt("OwnShotgun", 1);
                    PlayerPrefs.SetInt("SModels" + SIndex, 1);

                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - SModelGoldCostArray[SIndex]);
                    PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - SModelCashCostArray[SIndex]);
                    PlayerPrefs.SetInt("SIndex", SIndex);
                    SModelGoldCostArray[SIndex] = 0;
                    SModelCashCostArray[SIndex] = 0;
                    SModelCashCost.text = SModelCashCostArray[SIndex].ToString();
                    SModelGoldCost.text = SModelGoldCostArray[SIndex].ToString();
                }
                else if (PlayerPrefs.GetInt("TotalCash") < SModelCashCostArray[SIndex])
                {
                    InAppCashPanel.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("TotalCoins") < SModelGoldCostArray[SIndex])
                {
                    InAppGoldPanel.SetActive(true);
                }
            }
            else if (Vehicles.activeSelf)
            {
                if (PlayerPrefs.GetInt("TotalCash") >= VModelCashCostArray[VIndex] && PlayerPrefs.GetInt("TotalCoins") >= VModelGoldCostArray[VIndex])
                {
                    EquipButton.SetActive(true);
                    BuyButton.SetActive(false);
                    PlayerPrefs.SetInt("VModels" + VIndex, 1);

                    PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - VModelGoldCostArray[VIndex]);
                    PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - VModelCashCostArray[VIndex]);
                    PlayerPrefs.SetInt("VIndex", VIndex);
                    VModelGoldCostArray[VIndex] = 0;
                    VModelCashCostArray[VIndex] = 0;
                    SModelCashCost.text = VModelCashCostArray[VIndex].ToString();
                    SModelGoldCost.text = VModelGoldCostArray[VIndex].ToString();
                }
                else if (PlayerPrefs.GetInt("TotalCash") < VModelCashCostArray[VIndex])
                {
                    InAppCashPanel.SetActive(true);
                }
                else if (PlayerPrefs.GetInt("TotalCoins") < VModelGoldCostArray[VIndex])
                {
                    InAppGoldPanel.SetActive(true);
                }
            }
        }
        // Equipping writes the index both to the static, which Update compares against, and to the
        // pref that is read back when a page opens. This branch does not check ownership itself.
        if (btnName == "EquipStore")
        {
            if (Pistols.activeSelf)
            {
                CurrentPistol = PIndex;
                PlayerPrefs.SetInt("PIndex", PIndex);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else if (Rifles.activeSelf)
            {
                CurrentRifle = RIndex;
                PlayerPrefs.SetInt("RIndex", RIndex);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else if (Shotguns.activeSelf)
            {
                CurrentShotgun = SIndex;
                PlayerPrefs.SetInt("SIndex", SIndex);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
            else if (Vehicles.activeSelf)
            {
                CurrentCar = VIndex;
                PlayerPrefs.SetInt("VIndex", VIndex);
                EquipButton.SetActive(false);
                Equipped.SetActive(true);
            }
        }
		// Costume purchase follows the store rule with the costume price arrays, and reports the
		// result on the RModel labels.
		if (btnName == "BuyRole")
		{
			if (PlayerPrefs.GetInt("TotalCash") >= CModelCashCostArray[CIndex] && PlayerPrefs.GetInt("TotalCoins") >= CModelGoldCostArray[CIndex])
			{
				EquipButton2.SetActive(true);
				BuyButton2.SetActive(false);
				PlayerPrefs.SetInt("CModels" + CIndex, 1);

				PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - CModelGoldCostArray[CIndex]);
				PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - CModelCashCostArray[CIndex]);
				// Like the store branches, this writes the CIndex pref but leaves CurrentCostume
				// unchanged until EquipRole runs.
				PlayerPrefs.SetInt("CIndex", CIndex);
				CModelGoldCostArray[CIndex] = 0;
				CModelCashCostArray[CIndex] = 0;
				RModelCashCost.text = CModelCashCostArray[CIndex].ToString();
				RModelGoldCost.text = CModelGoldCostArray[CIndex].ToString();
			}
			else if (PlayerPrefs.GetInt("TotalCash") < CModelCashCostArray[CIndex])
			{
				InAppCashPanel.SetActive(true);
			}
			else if (PlayerPrefs.GetInt("TotalCoins") < CModelGoldCostArray[CIndex])
			{
				InAppGoldPanel.SetActive(true);
			}
		}
		if (btnName == "EquipRole")
		{
			CurrentCostume = CIndex;
			PlayerPrefs.SetInt("CIndex", CIndex);
			EquipButton2.SetActive(false);
			Equipped2.SetActive(true);
		}
		// Costume paging mirrors the store's Next and Prev, using CIndex, the second button set
		// and the RModel labels. Next is disabled from costume 2.
		if (btnName == "RoleNext")
		{
			CIndex++;
			if (CIndex > 1)
			{
				NextButton2.GetComponent<Button>().interactable = false;
			}
			if (CurrentCostume == CIndex)
			{
				BuyButton2.SetActive(false);
				EquipButton2.SetActive(false);
				Equipped2.SetActive(true);
			}
			else
			{
				Equipped2.SetActive(false);
			}
			PrevButton2.GetComponent<Button>().interactable = true;
			Costumes.transform.GetChild(CIndex).gameObject.SetActive(true);
			Costumes.transform.GetChild(CIndex - 1).gameObject.SetActive(false);
			if (PlayerPrefs.GetInt("CModels" + CIndex) == 1)
			{
				BuyButton2.SetActive(false);
				EquipButton2.SetActive(true);
				// CModelIndex records the last owned costume browsed to, separate from the CIndex
				// pref that tracks the equipped costume.
				PlayerPrefs.SetInt("CModelIndex", CIndex);
			}
			else
			{
				BuyButton2.SetActive(true);
				EquipButton2.SetActive(false);
				RModelCashCost.text = CModelCashCostArray[CIndex].ToString();
				RModelGoldCost.text = CModelGoldCostArray[CIndex].ToString();
			}
		}
		if (btnName == "RolePrev")
		{
			CIndex--;
			// Stepping back to costume 0 grants it free, and the price labels show the index, 0.
			if (CIndex <= 0)
			{
				PlayerPrefs.SetInt("CModels0", 1);
				PrevButton2.GetComponent<Button>().interactable = false;
				CIndex = 0;
				EquipButton2.SetActive(true);
				BuyButton2.SetActive(false);
				RModelCashCost.text = CIndex.ToString();
				RModelGoldCost.text = CIndex.ToString();
			}
			if (CurrentCostume == CIndex)
			{
				BuyButton2.SetActive(false);
				EquipButton2.SetActive(false);
				Equipped2.SetActive(true);
			}
			else
			{
				Equipped2.SetActive(false);
			}
			NextButton2.GetComponent<Button>().interactable = true;
			Costumes.transform.GetChild(CIndex).gameObject.SetActive(true);
			Costumes.transform.GetChild(CIndex + 1).gameObject.SetActive(false);
			if (PlayerPrefs.GetInt("CModels" + CIndex) == 1)
			{
				BuyButton2.SetActive(false);
				EquipButton2.SetActive(true);
				PlayerPrefs.SetInt("CModelIndex", CIndex);
			}
			else
			{
				BuyButton2.SetActive(true);
				EquipButton2.SetActive(false);
				RModelCashCost.text = CModelCashCostArray[CIndex].ToString();
				RModelGoldCost.text = CModelGoldCostArray[CIndex].ToString();
			}
		}
        if (btnName == "BuyHealthPack")
        {
            // A health pack costs 3 coins and adds 3 boosters. For example, 10 coins and 0
            // boosters become 7 and 3. Any balance below 3 opens the gold panel instead.
            if (PlayerPrefs.GetInt("TotalCoins") >= 3)
            {
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - 3);
                PlayerPrefs.SetInt("HealthBoosters", PlayerPrefs.GetInt("HealthBoosters") + 3);
            }
            else
            {
                InAppGoldPanel.SetActive(true);
            }
        }
        if (btnName == "BuyToolKit")
        {
            // A tool kit uses the same 3-coin price and grants 3 repair kits.
            if (PlayerPrefs.GetInt("TotalCoins") >= 3)
            {
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - 3);
                PlayerPrefs.SetInt("RepairKits", PlayerPrefs.GetInt("RepairKits") + 3);
            }
            else
            {
                InAppGoldPanel.SetActive(true);
            }
        }
        if (btnName == "QuitSettings")
        {
            // Closing settings this way destroys the native ad and hides the banner without
            // showing the centred banner again.
            SettingsPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
            AdsManager.Instance.Nativealargedestroy();
            AdsManager.Instance.HideBanner();
        }
        if (btnName == "QuitInAppCash")
        {
            InAppCashPanel.SetActive(false);
        }
        if (btnName == "QuitInAppGold")
        {
            InAppGoldPanel.SetActive(false);
        }
        // These open the top-up panels directly, the same panels a failed purchase opens.
        if (btnName == "BuyGold")
        {
            InAppGoldPanel.SetActive(true);
        }
        if (btnName == "BuyCash")
        {
            InAppCashPanel.SetActive(true);
        }

        if (btnName == "Music")
        {
            // Only the menu AudioSource on this object is started or stopped, and the sprite
            // follows the new state.
            Music = !Music;
            if (Music)
            {
                GetComponent<AudioSource>().Play();
            }
            else
            {
                GetComponent<AudioSource>().Stop();
            }
            MusicButton.GetComponent<Button>().image.sprite = Music ? musicOnOff[0] : musicOnOff[1];
        }
        if (btnName == "Sound")
        {
            Sound = !Sound;
            // AudioListener.pause pauses all game audio at once, not just this object.
            AudioListener.pause = !Sound;
            SoundButton.GetComponent<Button>().image.sprite = (Sound ? soundOnOff[0] : soundOnOff[1]);
        }
        if (btnName == "SteeringControl")
        {
            // The two control prefs are always written as a pair, so exactly one of them is 1.
            // Update reads them every frame to mark the chosen toggle.
            PlayerPrefs.SetInt("SteeringControl", 1);
            PlayerPrefs.SetInt("ButtonControl", 0);
        }
        if(btnName == "ButtonControl")
        {
            PlayerPrefs.SetInt("ButtonControl", 1);
            PlayerPrefs.SetInt("SteeringControl", 0);
        }
        if (btnName == "SetControls")
        {
            SetControlsPanel.SetActive(true);
        }
        if (btnName == "SetSoundSetting")
        {
            SetControlsPanel.SetActive(false);
        }

    }


    /// <summary>
    /// Loads the scene after the current one in build order; with the menu at build index 0, it
    /// loads index 1. It must keep this name, because the Play branch calls it through Invoke by
    /// string.
    /// </summary>
    public void StartGame()
    {
        Application.LoadLevel(Application.loadedLevel + 1);
    }



}
