/*
 * Drives the shop through a currency pack and three rewarded videos, then restarts on the same
 * prefs file to check what persists. A pack click only requests the purchase. Currency arrives
 * when billing confirms it, adding 120 to the balance, the top bar and PlayerPrefs. Each video
 * adds 2 gold, and the third disables the video button.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void PackIsAddedOnlyOnceBillingConfirmsAndThirdVideoLocksTheButtonAcrossRestart()
    {
        // Both Play.Start calls share this temp prefs file, so the second start reloads the saved
        // lock and balance.
        string prefs = Path.GetTempFileName();
        Play.Start(prefsFile: prefs);
        Menu_TopBar topBar = MenuManager.instance.TopBar.GetComponent<Menu_TopBar>();
        UnibillManager shop = UnibillManager.instance;

        topBar.ShowShopMenu();
        Assert.True(MenuManager.instance.ShopCurrency.activeSelf);
        UnibillMenuItem pack = MenuManager.instance.ShopCurrency.transform.Find("gold_medium").GetComponent<UnibillMenuItem>();
        Assert.Contains("purchase of gold_medium requested", Play.Printed(pack.OnClick));
        Host.Step(0.1f);
        Assert.Equal(0, Account.instance.HardCurrency);

        Unibill.Unibiller.ConfirmPurchaseForTest("gold_medium");
        Assert.Equal(120, Account.instance.HardCurrency);
        Assert.Equal("120", topBar.Text_HardCurrency.text);
        Assert.Equal(120, PlayerPrefs.GetInt("HardCurrency"));

        // The first video also schedules a 10800 s (three-hour) notification, which is why
        // LockedTime after the second reads a 2: or 3: hour countdown.
        Assert.Contains("Notification 123 scheduled in 10800 s", Play.Printed(shop.WatchVideoForGold));
        shop.WatchVideoForGold();
        Host.Step(0.1f);
        Assert.Equal(124, Account.instance.HardCurrency);
        Assert.False(shop.VideoRewardDisabled.activeSelf);
        Assert.True(shop.VideoRewardButton.interactable);
        Assert.Matches(@"^[23]:\d\d:\d\d$", shop.LockedTime.text);

        shop.WatchVideoForGold();
        Assert.Equal(126, Account.instance.HardCurrency);
        Assert.True(shop.VideoRewardDisabled.activeSelf);
        Assert.False(shop.VideoRewardButton.interactable);
        Assert.Equal(0, Host.Errors);

        Play.Start(prefsFile: prefs);
        Assert.True(UnibillManager.instance.VideoRewardDisabled.activeSelf);
        Assert.Equal(126, Account.instance.HardCurrency);
        File.Delete(prefs);
    }
}
