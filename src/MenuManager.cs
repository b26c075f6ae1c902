using UnityEngine;
using System.Globalization;

/// <summary>
/// Shows the main menu screens and the top bar, and reads the flags the game sets for the next
/// visit to the menu.
/// </summary>
public class MenuManager : MonoBehaviour {

	public static MenuManager instance;

	public GameObject MainMenu;
	public GameObject LevelSelectionMenu;
	public GameObject SettingsMenu;
	public GameObject ShopCurrency;
	public GameObject CustomizeMenuScreen;
	public GameObject TopBar;
	public GameObject QuitConfirm;
	public GameObject RatePopup;
	public GameObject GameCompletedScreen;

	public MenuBar menuBar;
	public PlayerCustomization PlayerCustomization;
	public LevelUpScreen LevelUpScreen;

	public bool lastScreenIsLevelSelect;
	public bool SwitchToLevelselect;
	public bool AskToRate;
	public bool ShowEndScreen;

	public void Init(){
		instance = this;
	}

	/// <summary>
	/// Enters the menu, at start and back from a game. Screens are set at once, not faded.
	/// </summary>
	public void ShowMenu(){
		CloseAllMenus();
		UIManager.instance.InterfaceScreen.SetActive(false);
		UIManager.instance.PauseScreen.SetActive(false);

		SoundManager.instance.PlayMenu();
		TopBar.SetActive(true);

		lastScreenIsLevelSelect = SwitchToLevelselect;
		SwitchToLevelselect = false;
		if(lastScreenIsLevelSelect){
			LevelSelectionMenu.SetActive(true);
		}else{
			MainMenu.SetActive(true);
		}

		menuBar.ShowMenuBar();
		UpdateTopbar();

		if(ShowEndScreen){
			ShowEndScreen = false;
			GameCompletedScreen.SetActive(true);
		}

		if(AskToRate){
			AskToRate = false;
			if(PlayerPrefs.GetInt("NoRate", 0) == 0){
				RatePopup.SetActive(true);
			}
		}

		// The first level-up check; closing the level-up screen runs the next one.
		if(Account.instance.PlayerLevel < Account.instance.MaxLevel){
			Account.instance.CheckExperience(Database.instance.ExperienceList[Account.instance.PlayerLevel - 1]);
		}
	}

	public void HideMenu(){
		CloseAllMenus();
		TopBar.SetActive(false);
	}

	public void CloseAllMenus(){
		MainMenu.SetActive(false);
		LevelSelectionMenu.SetActive(false);
		SettingsMenu.SetActive(false);
		ShopCurrency.SetActive(false);
		CustomizeMenuScreen.SetActive(false);
		QuitConfirm.SetActive(false);
		RatePopup.SetActive(false);
		GameCompletedScreen.SetActive(false);
		menuBar.gameObject.SetActive(false);
	}

	public void ShowMainMenu(){
		lastScreenIsLevelSelect = false;
		ShowScreen(MainMenu);
	}

	public void ShowLevelSelectionMenu(){
		lastScreenIsLevelSelect = true;
		ShowScreen(LevelSelectionMenu);
	}

	/// <summary>
	/// Fades from the screen that shows now (the weapon dealer and the customize shop included).
	/// </summary>
	void ShowScreen(GameObject screen){
		GameObject[] screens = {
			MainMenu,
			LevelSelectionMenu,
			CustomizeMenuScreen,
			WeaponDealer.instance.WeaponDealerScreen,
			CustomizeMenu.instance.CustomizeItemScreen
		};

		CanvasGroup from = null;
		foreach(GameObject other in screens){
			if(other != screen && FadeManager.instance.IsShowing(other)){
				from = other.GetComponent<CanvasGroup>();
			}
		}

		CanvasGroup to = FadeManager.instance.IsShowing(screen) ? null : screen.GetComponent<CanvasGroup>();
		FadeManager.instance.DoFade(from, to);
		menuBar.SetMenu();
	}

	public void ShowCustomizeMenu(){
		CustomizeMenu.instance.ShowCustomizeMenu();
	}

	public void ShowLevelUp(int level, int reward){
		LevelUpScreen.ShowLevelUp(level, reward);
	}

	public void ShowQuitConfirm(){
		QuitConfirm.SetActive(true);
	}

	public void QuitGame(){
		Application.Quit();
	}

	public void CloseShop(){
		ShopCurrency.SetActive(false);
		UnibillManager.instance.CloseShop();
	}

	public void UpdateTopbar(){
		TopBar.GetComponent<Menu_TopBar>().UpdateTopBar();
	}

	/// <summary>
	/// Shows the equipped items on the character as they are now (no reload from PlayerPrefs).
	/// </summary>
	public void CustomizeCharacter(){
		PlayerCustomization.ShowEquipped();
	}

	/// <summary>
	/// Thousands separated by commas whatever the device's culture, e.g. 1500 gives "1,500".
	/// </summary>
	public string ConvertToSortedString(int value){
		return value.ToString("#,0", CultureInfo.InvariantCulture);
	}
}
