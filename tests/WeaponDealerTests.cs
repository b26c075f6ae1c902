/*
 * Drives the weapon dealer's menus, purchases, upgrades and armor, checking both the text shown
 * and the resulting account, weapon and prefs values. Screens open by category index, weapons are
 * selected by slot, and the stats panel follows the current selection. Prices and stat results
 * come from the game's data, with worked totals in the tests below.
 */
using UnityEngine;
using Xunit;

public class WeaponDealerTests
{
    static WeaponDealer Dealer { get { return WeaponDealer.instance; } }
    static WeaponStats Stats { get { return WeaponDealer.instance.weaponStats; } }

    /// <summary>
    /// Sets 100 experience and closes the level-up screen so the menus can be reached. The Carbine
    /// checks below rely on the account being under level 3.
    /// </summary>
    static void StartAtLevelTwo()
    {
        Play.Start();
        Account.instance.Experience = 100;
        MenuManager.instance.ShowMenu();
        MenuManager.instance.LevelUpScreen.CloseLevelUp();
    }

    [Fact]
    public void CategoryShowsSlotsSelectionAndStatsPanel()
    {
        StartAtLevelTwo();
        // Category 0 opens with weapon 0 selected and shows two slots, the second marked new and
        // locked. The owned Pistol shows its rating, damage cost and buy-all price.
        Dealer.ShowWeaponUpgradeScreen(0);
        Host.Step(0.4f);
        Assert.True(Dealer.UpgradeScreen.activeSelf);
        Assert.False(Dealer.WeaponSlots[2].gameObject.activeSelf);
        Assert.True(Dealer.WeaponSlots[1].NewContent.gameObject.activeSelf);
        Assert.True(Dealer.WeaponSlots[1].Locked.gameObject.activeSelf);
        Assert.True(Dealer.WeaponSlots[0].Selected.gameObject.activeSelf);
        Assert.Equal("Pistol", Stats.WeaponName.text);
        Assert.True(Stats.BoughtState.activeSelf);
        Assert.Equal("3000 / 4500", Stats.WeaponRating.text);
        Assert.Equal("100", Stats.DamageCost.text);
        Assert.Equal("40", Stats.BuyAllWithHardPrice.text);

        // Selecting marks the weapon as seen. Its soft price shows with a thousands separator.
        Dealer.SelectWeapon(1);
        Assert.False(Database.instance.Weapons[1].NewContent);
        Assert.False(Dealer.WeaponSlots[0].Selected.gameObject.activeSelf);
        Assert.True(Stats.NotBoughtState.activeSelf);
        Assert.Equal("1,500", Stats.SoftCost.text);
        Assert.Equal("15", Stats.HardCost.text);
        Assert.True(Stats.SoftButtonComponent.interactable);

        Dealer.ShowWeaponUpgradeScreen(1);
        Assert.Equal("Carbine", Stats.WeaponName.text);
        Assert.True(Stats.Locked.activeSelf);
        Assert.Equal("3", Stats.LevelRequirementText.text);
        Assert.False(Stats.SoftButtonComponent.interactable);
        // In category 2, slot 1's soft button is hidden rather than disabled.
        Dealer.ShowWeaponUpgradeScreen(2);
        Dealer.SelectWeapon(1);
        Assert.False(Stats.SoftButton.activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void DealerMarksNewContentCategoriesAndGoesBackToMainMenu()
    {
        StartAtLevelTwo();
        Menu_TopBar top = MenuManager.instance.TopBar.GetComponent<Menu_TopBar>();
        // Only category 0 carries the new-content badge. Back goes from the upgrade screen to the
        // intro, then out to the main menu.
        Dealer.ShowWeaponDealer();
        Host.Step(0.4f);
        Assert.True(Dealer.IntroScreen.activeSelf);
        Assert.True(Dealer.weaponCategories[0].NewContentImage.activeSelf);
        Assert.False(Dealer.weaponCategories[1].NewContentImage.activeSelf);
        Dealer.ShowWeaponUpgradeScreen(0);
        Host.Step(0.4f);
        top.BackButton();
        Host.Step(0.4f);
        Assert.True(Dealer.IntroScreen.activeSelf);
        top.BackButton();
        Host.Step(0.4f);
        Assert.False(Dealer.WeaponDealerScreen.activeSelf);
        Assert.True(MenuManager.instance.MainMenu.activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void WeaponsBoughtWithSoftOrHardAndEachUpgradeTakesEffect()
    {
        StartAtLevelTwo();
        Account account = Account.instance;
        // 2300 soft covers the 1500 weapon plus one level of each of the four upgrades, 800 in
        // all, leaving exactly 0.
        account.SoftCurrency = 2300;
        account.HardCurrency = 90;
        Dealer.ShowWeaponUpgradeScreen(0);
        Dealer.SelectWeapon(1);
        Stats.BuyWeapon(true);
        Stats.BuyDamage();
        Stats.BuyClipSize();
        Stats.BuyFireRate();
        Stats.BuyReloadTime();
        Weapon revolver = Database.instance.Weapons[1];
        Assert.Equal(new[] { 0, 1 }, account.WeaponInventory);
        Assert.Equal(1, Play.Player.myCustomization.EquippedWeapon);
        Assert.Equal(0, account.SoftCurrency);
        // After one level each: damage 43.75, clip 7, speed 1.625 and reload 1.8. The next damage
        // level costs 400.
        Assert.Equal(43.75f, revolver.Damage);
        Assert.Equal(7, revolver.ClipSize);
        Assert.Equal(1.625f, revolver.Speed);
        Assert.Equal(1.8f, revolver.ReloadSpeed, 4);
        Assert.Equal("400", Stats.DamageCost.text);

        // With no soft left, the second damage buy fails. It shows the not-enough-currency prompt
        // and leaves the level at 1.
        Stats.BuyDamage();
        Assert.Equal(1, revolver.DamageUpgrade);
        Assert.True(ConfirmPurchase.instance.NotEnoughCurrency.activeSelf);
        // Buy-all costs 60 of the 90 hard and maxes the weapon, so its button hides. The remaining
        // 30 hard then buys the category 1 weapon exactly.
        Stats.BuyAllWithHard();
        Assert.Equal(30, account.HardCurrency);
        Assert.Equal(55f, revolver.Damage);
        Assert.Equal(10, revolver.ClipSize);
        Assert.False(Stats.BuyAllWithHardButton.activeSelf);

        Dealer.ShowWeaponUpgradeScreen(1);
        Stats.BuyWeapon(false);
        Assert.True(Database.instance.Weapons[2].Unlocked);
        Assert.Equal(0, account.HardCurrency);
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon2Unlocked"));
        // These prefs keys show that unlocks and upgrade levels are saved, and that buy-all left
        // speed at level 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Weapon1SpeedUpgrade"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ArmorAddsItsShareForHardCurrencyCappedAtHundred()
    {
        Play.Start();
        Account.instance.HardCurrency = 10;
        Dealer.ShowConsumablesScreen();
        Host.Step(0.4f);
        Assert.True(Dealer.ConsumablesScreen.activeSelf);
        // Each option adds its share for hard currency: 25, then 50 more to 75. The third would
        // pass 100 and is capped there, and the three together spend all 10 hard.
        Dealer.BuyArmor(0);
        Assert.Equal("Current Armor: 25%", Dealer.armorAmountText.text);
        Dealer.BuyArmor(1);
        Assert.Equal(75, Account.instance.BodyArmor);
        Dealer.BuyArmor(2);
        Assert.Equal(100, Account.instance.BodyArmor);
        Assert.Equal(100, Dealer.ArmorSlider.value);
        Assert.Equal(0, Account.instance.HardCurrency);
        Assert.Equal(100, PlayerPrefs.GetInt("BodyArmor"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void BuyAllPriceDropsAQuarterPerMaxedStat()
    {
        Play.Start();
        Account.instance.SoftCurrency = 2000;
        Account.instance.HardCurrency = 20;
        Dealer.ShowWeaponUpgradeScreen(0);
        // Four levels of damage and clip max both stats. With two of four stats maxed, the 40
        // buy-all price drops two quarters to 20.
        for (int i = 0; i < 4; i++)
        {
            Stats.BuyDamage();
            Stats.BuyClipSize();
        }
        Assert.False(Stats.BuyDamageItems.activeSelf);
        Assert.Equal("20", Stats.BuyAllWithHardPrice.text);
        Stats.BuyAllWithHard();
        Assert.Equal(0, Account.instance.HardCurrency);
        Assert.Equal(4, Database.instance.Weapons[0].SpeedUpgrade);
    }

    [Fact]
    public void RatingIsClampedToItsTop()
    {
        Play.Start();
        // With DPS 10.1 the rating reads 606 / 909, here 60 and 90 times the DPS, the same
        // two-thirds ratio as the Pistol's 3000 / 4500. Buying everything stops it at exactly 909.
        Database.instance.Weapons[0].DPS = 10.1f;
        Account.instance.HardCurrency = 40;
        Dealer.ShowWeaponUpgradeScreen(0);
        Assert.Equal("606 / 909", Stats.WeaponRating.text);
        Stats.BuyAllWithHard();
        Assert.Equal("909 / 909", Stats.WeaponRating.text);
    }

    /// <summary>
    /// Fill amounts of the four rating stars, in order.
    /// </summary>
    static float[] Stars()
    {
        return new[] { Stats.Star1Fill.fillAmount, Stats.Star2Fill.fillAmount, Stats.Star3Fill.fillAmount, Stats.Star4Fill.fillAmount };
    }

    [Fact]
    public void FractionalStarsFillInPartAndClearTheRest()
    {
        Play.Start();
        // Fractional ratings fill one star partly and leave the later stars empty. Category 2 slot
        // 1 fills all 4, the Pistol 1.5, category 0 slot 1 2.5, and category 1 slot 0 3.
        Dealer.ShowWeaponUpgradeScreen(2);
        Dealer.SelectWeapon(1);
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, Stars());
        Dealer.ShowWeaponUpgradeScreen(0);
        Assert.Equal(new[] { 1f, 0.5f, 0f, 0f }, Stars());
        Dealer.SelectWeapon(1);
        Assert.Equal(new[] { 1f, 1f, 0.5f, 0f }, Stars());
        Dealer.ShowWeaponUpgradeScreen(1);
        Assert.Equal(new[] { 1f, 1f, 1f, 0f }, Stars());
    }

    /// <summary>
    /// A balance exactly equal to the price of 10 pays, and 9 fails for either currency. On failure
    /// the balance is unchanged, the callback does not run and the prompt shows. The other
    /// currency, set to 100, is untouched either way.
    /// </summary>
    [Theory]
    [InlineData(true, 10, true)]
    [InlineData(true, 9, false)]
    [InlineData(false, 9, false)]
    public void PaymentTakesThePriceOnlyWhenTheBalanceCoversIt(bool withSoft, int balance, bool paid)
    {
        Play.Start();
        Account account = Account.instance;
        account.SoftCurrency = withSoft ? balance : 100;
        account.HardCurrency = withSoft ? 100 : balance;
        bool ran = false;
        ConfirmPurchase.instance.HandlePayment(10, withSoft, () => ran = true);
        Assert.Equal(paid, ran);
        Assert.Equal(paid ? balance - 10 : balance, withSoft ? account.SoftCurrency : account.HardCurrency);
        Assert.Equal(100, withSoft ? account.HardCurrency : account.SoftCurrency);
        Assert.Equal(!paid, ConfirmPurchase.instance.NotEnoughCurrency.activeSelf);
    }
}
