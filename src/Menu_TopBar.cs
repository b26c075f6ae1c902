/*
 * Drives the menu's top bar. It shows soft and hard currency and the player's level and experience
 * progress from Account, and sends the back action, from the Escape key or a button, to whichever
 * screen is open. BackButton checks screens in a fixed priority order and handles only the first
 * active one. A back press does nothing while FadeManager reports a transition.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Menu_TopBar : MonoBehaviour
{
	public MenuManager MM;
	public Text Text_SoftCurrency;
	public Text Text_HardCurrency;
	public Text Level;
	public Slider LevelSlider;

	void Start ()
	{
		if (MM == null)			Debug.LogError("Menu Manager not assigned! | "+this.gameObject.name);
	}

	void OnEnable()
	{
		UpdateTopBar();
	}

	void Update()
	{
		// On Android, Unity maps the hardware back button to Escape, so the device back key also
		// lands in BackButton.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton();
		}
	}

	public void UpdateTopBar()
	{
		Text_SoftCurrency.text = MM.ConvertToSortedString(Account.instance.SoftCurrency);
		Text_HardCurrency.text = MM.ConvertToSortedString(Account.instance.HardCurrency);

		Level.text = "Level: " + Account.instance.PlayerLevel;
		LevelSlider.minValue = 0;
		// The experience list is indexed from zero, so level 1 reads entry 0. PlayerLevel must be
		// at least 1 here.
		LevelSlider.maxValue = Database.instance.ExperienceList[Account.instance.PlayerLevel-1];
		LevelSlider.value = Account.instance.Experience;
	}

	public void Rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Account.instance.PackageName);
		// Stores the NoRate flag as 1 once the store page has been opened.
		PlayerPrefs.SetInt("NoRate", 1);
	}

	public void BackButton()
	{
		// The refresh happens before the transition check, so values update even when the press is
		// then ignored.
		UpdateTopBar();
		if(FadeManager.instance.inTransition)
		{
			return;
		}
		// Overlays are tested before the screens beneath them, so one press closes only the
		// topmost of the listed screens.
		if(MM.ShopCurrency.activeSelf)
		{
			MenuManager.instance.CloseShop();
		}
		else if(MM.SettingsMenu.activeSelf)
		{
			// The fade target is null, so settings fade out with nothing faded in.
			FadeManager.instance.DoFade(MM.SettingsMenu.GetComponent<CanvasGroup>(),null);
		}
		else if(WeaponDealer.instance.WeaponDealerScreen.activeSelf)
		{
			WeaponDealer.instance.GoBack();
		}
		else if(CustomizeMenu.instance.CustomizeItemScreen.activeSelf)
		{
			CustomizeMenu.instance.GoBack();
		}
		else if(MM.LevelSelectionMenu.activeSelf || MM.CustomizeMenuScreen.activeSelf)
		{
			if(MM.LevelSelectionMenu.activeSelf)
			{
				FadeManager.instance.DoFade(MM.LevelSelectionMenu.GetComponent<CanvasGroup>(),MM.MainMenu.GetComponent<CanvasGroup>());
				// Only the level-select branch clears this flag. WeaponDealer reads it to decide
				// where closing returns to.
				MM.lastScreenIsLevelSelect = false;
			}
			else if(MM.CustomizeMenuScreen.activeSelf)
			{
				FadeManager.instance.DoFade(MM.CustomizeMenuScreen.GetComponent<CanvasGroup>(),MM.MainMenu.GetComponent<CanvasGroup>());
			}
			MenuManager.instance.menuBar.SetMenu();
		}
		else if(UIManager.instance.PauseScreen.activeSelf)
		{
			UIManager.instance.ClosePauseScreen();
		}
		else if(MM.MainMenu.activeSelf)
		{
			MenuManager.instance.ShowQuitConfirm();
		}
	}

	public void ShowShopMenu()
	{
		MM.ShopCurrency.SetActive(true);
		UnibillManager.instance.OpenShop();
	}

	public void MoreGames()
	{
		// If OpenURL throws, the market-scheme link is tried instead.
		try
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=MobileGames");
		}
		catch
		{
			Application.OpenURL("market://search?q=pub:WelbeVel");
		}
	}
}
