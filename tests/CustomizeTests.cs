/*
 * Buys customization items with hard and with soft currency through the customize menu. It checks
 * the equipped indices, which models are active on the character and the values saved to
 * PlayerPrefs. A theory checks which item a category opens on under three lock states.
 */
using UnityEngine;
using Xunit;

public class CustomizeTests
{
    [Fact]
    public void ItemsBoughtWithSoftOrHardAreEquippedAndShownOnTheCharacter()
    {
        Play.Start();
        Account.instance.SoftCurrency = 500;
        Account.instance.HardCurrency = 10;
        CustomizeMenu menu = CustomizeMenu.instance;
        PlayerCustomization custom = Play.Player.myCustomization;
        MenuManager.instance.ShowCustomizeMenu();
        Host.Step(0.4f);
        Assert.True(menu.CustomizeItemScreen.activeSelf);
        Assert.False(MenuManager.instance.MainMenu.activeSelf);
        Assert.Equal("None", menu.WeaponName.text);
        Assert.False(menu.EquipButton.activeSelf || menu.HardButton.activeSelf);

        // The menu opens on the hat list, so index 2 selects Hats[2]. BuyItem(false) pays in hard
        // currency, and the hat must be unlocked and equipped at once.
        menu.SelectWeapon(2);
        Assert.True(menu.HardButton.activeSelf);
        Assert.False(menu.SoftButton.activeSelf);
        Assert.Equal("10", menu.HardPrice.text);
        menu.BuyItem(false);
        Assert.True(Database.instance.Hats[2].Unlocked);
        Assert.Equal(2, custom.EquippedHat);
        Assert.True(custom.HatModels[2].activeSelf);
        Assert.False(custom.HatModels[0].activeSelf);
        Assert.False(menu.HardButton.activeSelf);

        // Category 0 holds clothing. BuyItem(true) pays the 500 soft price and equips item 1, and
        // selecting the owned item 0 then shows Equip instead of a price.
        menu.ShowCustomizeItemCategory(0);
        menu.SelectWeapon(1);
        Assert.Equal("500", menu.SoftPrice.text);
        menu.BuyItem(true);
        Assert.Equal(1, custom.EquippedClothing);
        menu.SelectWeapon(0);
        Assert.True(menu.EquipButton.activeSelf);
        menu.EquipItem();
        Assert.True(custom.ClothingModels[0].activeSelf);
        Assert.False(custom.ClothingModels[1].activeSelf);
        // The default of 1 makes this check fail if the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("EquippedClothing", 1));
        Assert.Equal(2, PlayerPrefs.GetInt("EquippedHat"));
        // The 500 soft and the 10 hard set above were both spent, so the sum must be zero.
        Assert.Equal(0, Account.instance.SoftCurrency + Account.instance.HardCurrency);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// With Hats[1] unlocked and Hats[2] locked, category 1 opens on Cap; whenever Hats[2] is
    /// unlocked, it opens on None.
    /// </summary>
    [Theory]
    [InlineData(true, false, "Cap")]
    [InlineData(true, true, "None")]
    [InlineData(false, true, "None")]
    public void CategoryOpensOnLastUnlockedItemFollowedByALockedOne(bool cap, bool helmet, string selected)
    {
        Play.Start();
        Database.instance.Hats[1].Unlocked = cap;
        Database.instance.Hats[2].Unlocked = helmet;
        CustomizeMenu.instance.ShowCustomizeItemCategory(1);
        Assert.Equal(selected, CustomizeMenu.instance.WeaponName.text);
    }
}
