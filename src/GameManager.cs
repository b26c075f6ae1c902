/*
 * Runs one play session from start to end. Init must run first: it sets the static instance and
 * finds the scene's Player, which most methods use. Starting the campaign or resetting a level
 * goes through a fake loading screen, and the real setup runs in its callback. Death and mission
 * failure reset ammo, save the account, mark the campaign as lost and show the end screen. The
 * GameStarted and GameIsTutorial flags are shared by every path.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init, so it stays null until Init runs; PlayerKilled and MissionFailed call
    /// through it.
    /// </summary>
    public static GameManager instance;

    public Camera mainCam;

    public Player player;

    public bool GameStarted;

    public bool GameIsTutorial;

    [NonSerialized]
    public float damageInCover = 0f;

    [NonSerialized]
    public float damageInHalfCover = 0.5f;

    public void Init()
    {
        GameManager.instance = this;
        // Needs a Player in the scene; if none is found, player is null and the next line throws.
        this.player = (UnityEngine.Object.FindObjectOfType(typeof(Player)) as Player);
        this.mainCam = this.player.mainCam;
    }

    public void StartTutorial()
    {
        this.GameIsTutorial = true;
        MenuManager.instance.HideMenu();
        LevelManager.instance.SetTutorial();
        Tutorial.instance.ResetTutorial();
        this.player.SetData();
        this.GameStarted = true;
    }

    public void StartGame()
    {
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner_Portrait, AdmobAd.AdLayout.AD_LAYOUT_TOP);
        // Campaign setup waits for the loading screen to call StartGameAfterLoadingScreen.
        LoadingScreen.Instance.LoadFake(this.StartGameAfterLoadingScreen);
    }

    public void StartGameAfterLoadingScreen()
    {
        LevelManager.instance.SetCampaign();
        this.player.SetData();
        this.GameStarted = true;
        Analytics.gua.sendAppScreenHit("Game");
    }

    public void NextCampaign()
    {
        Database.instance.ResetAmmo();
        this.player.ResetData();
        LevelManager.instance.SetCampaign();
    }

    public void StopGame()
    {
        this.GameStarted = false;
        LevelManager.instance.currentRoom.StopWave();
        AdmobAd.Instance().DestroyBannerAd();
        UIManager.instance.firstRadar.ResetRadar();
        UIManager.instance.secondRadar.ResetRadar();
        // Clearing this here means a later ResetGameAfterLoadingScreen rebuilds the campaign, not
        // the tutorial.
        this.GameIsTutorial = false;
        UIManager.instance.joystick.ForceQuit();
        ObjectiveManager.instance.ClearObjectives();
        this.player.StopFiring();
    }

    public void PlayerKilled()
    {
        Analytics.gua.sendEventHit("Player died", "Room " + Account.instance.CampaignLevel, null, -1);
        LevelManager.instance.currentRoom.AlertEnemies();
        Database.instance.ResetAmmo();
        Account.instance.Save();
        this.GameStarted = false;
        // Set before the end screen is shown, because ShowEndScreen reads campaignStats.
        LevelManager.instance.campaignStats.won = false;
        GameManager.instance.LoadingBeforeEndScreen();
        this.player.StopFiring();
    }

    public void MissionFailed()
    {
        Analytics.gua.sendEventHit("Mission Failed", "Room " + Account.instance.CampaignLevel, null, -1);
        Database.instance.ResetAmmo();
        Account.instance.Save();
        this.GameStarted = false;
        LevelManager.instance.campaignStats.won = false;
        GameManager.instance.LoadingBeforeEndScreen();
        this.player.StopFiring();
    }

    public void LoadingBeforeEndScreen()
    {
        // No loading step here; it goes straight to the end screen.
        LoadingBeforeEndScreenCompleted();
    }

    public void LoadingBeforeEndScreenCompleted()
    {
        UIManager.instance.ShowEndScreen(LevelManager.instance.campaignStats);
    }

    public void QuitFromDeath()
    {
        ObjectiveManager.instance.ClearObjectives();
        Database.instance.ResetAmmo();
        this.player.ResetData();
        MenuManager.instance.CloseAllMenus();
        UIManager.instance.ResetUI();
        MenuManager.instance.TopBar.SetActive(false);
        MenuManager.instance.SwitchToLevelselect = true;
        UIManager.instance.joystick.ForceQuit();
        UIManager.instance.QuitToMenu();
    }

    public void ResetGame(bool fromMenu)
    {
        LoadingScreen.Instance.LoadFake(this.ResetGameAfterLoadingScreen);
    }

    public void ResetGameAfterLoadingScreen()
    {
        // StartTutorial sets this flag and StopGame clears it, so it picks which level is rebuilt.
        if (!GameIsTutorial)
        {
            LevelManager.instance.SetCampaign();
        }
        else
        {
            LevelManager.instance.SetTutorial();
            Tutorial.instance.ResetTutorial();
        }

        // Removes every Loot object so drops from the last attempt don't carry over.
        Loot[] objs = UnityEngine.Object.FindObjectsOfType(typeof(Loot)) as Loot[];
        foreach (Loot obj in objs) UnityEngine.Object.Destroy(obj.gameObject);

        Database.instance.ResetAmmo();
        this.player.ResetData();
        MenuManager.instance.CloseAllMenus();
        UIManager.instance.ResetUI();
        MenuManager.instance.TopBar.SetActive(false);
        UIManager.instance.joystick.ForceQuit();
        // Set last, after the level, player and UI are reset, so play resumes.
        this.GameStarted = true;
    }
}
