/*
 * Walks the menu screens with the top bar's back button. It checks what each screen shows, the
 * selected tab, the quit prompt, the store links printed to the console, and back from the pause
 * screen. A second test checks number grouping under a German culture.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Presses back and waits 0.4 s for the screen change before anything is checked.
    /// </summary>
    static void Back(Menu_TopBar top)
    {
        top.BackButton();
        Host.Step(0.4f);
    }

    [Fact]
    public void TopBarShowsAccountAndBackButtonWalksEveryScreenBack()
    {
        Play.Start();
        MenuManager menu = MenuManager.instance;
        Menu_TopBar top = menu.TopBar.GetComponent<Menu_TopBar>();
        Account.instance.SoftCurrency = 1500;
        Account.instance.HardCurrency = 25;
        Account.instance.Experience = 40;
        top.ShowShopMenu();
        Back(top);
        Assert.False(menu.ShopCurrency.activeSelf);
        // Soft currency is grouped with commas, 1500 as 1,500.
        Assert.Equal("1,500", top.Text_SoftCurrency.text);
        Assert.Equal("25", top.Text_HardCurrency.text);
        // At level 1 the slider's maximum is the 100 experience target and its value the 40 set
        // above.
        Assert.Equal(100, top.LevelSlider.maxValue);
        Assert.Equal(40, top.LevelSlider.value);

        menu.SettingsMenu.SetActive(true);
        Back(top);
        Assert.False(menu.SettingsMenu.activeSelf);
        menu.ShowCustomizeMenu();
        Host.Step(0.4f);
        Assert.True(CustomizeMenu.instance.CustomizeItemScreen.activeSelf);
        Assert.True(menu.menuBar.SelectedTabs[3].activeSelf);
        Back(top);
        Assert.False(CustomizeMenu.instance.CustomizeItemScreen.activeSelf);
        menu.ShowLevelSelectionMenu();
        Host.Step(0.4f);
        Assert.True(menu.menuBar.SelectedTabs[1].activeSelf);
        Back(top);
        Assert.False(menu.LevelSelectionMenu.activeSelf);
        Assert.True(menu.MainMenu.activeSelf);
        Assert.True(menu.menuBar.SelectedTabs[0].activeSelf);
        WeaponDealer.instance.ShowWeaponDealer();
        Host.Step(0.4f);
        Assert.True(menu.menuBar.SelectedTabs[2].activeSelf);
        Back(top);
        Assert.True(menu.MainMenu.activeSelf);
        // Escape on the main menu must open the quit confirmation after one short step.
        Host.Key(KeyCode.Escape);
        Host.Step(0.02f);
        Assert.True(menu.QuitConfirm.activeSelf);
        Assert.Contains("Application.Quit", Play.Printed(menu.QuitGame));

        // Rate must print the store page and set NoRate in PlayerPrefs.
        Assert.Contains("store/apps/details?id=com.example.shooter", Play.Printed(top.Rate));
        Assert.Equal(1, PlayerPrefs.GetInt("NoRate"));
        Assert.Contains("store/apps/developer?id=", Play.Printed(top.MoreGames));

        // From the pause screen, back must close it, show the HUD, hide the top bar and restore a
        // time scale of 1.
        Play.StartLevel(set => true);
        UIManager.instance.ShowPauseScreen();
        Assert.True(menu.TopBar.activeSelf);
        Back(top);
        Assert.False(UIManager.instance.PauseScreen.activeSelf);
        Assert.True(UIManager.instance.InterfaceScreen.activeSelf);
        Assert.False(menu.TopBar.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void SortedStringUsesCommasWhateverTheCulture()
    {
        Play.Start();
        CultureInfo before = CultureInfo.CurrentCulture;
        // de-DE groups thousands with periods, so a result with commas shows the conversion
        // ignores the current culture. The finally block restores the culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal("1,234,567", MenuManager.instance.ConvertToSortedString(1234567));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
