/*
 * Handles in-app currency packs through Unibill and a rewarded-video button with a cooldown. Init
 * restores the cooldown from PlayerPrefs. Each completed video grants 2 hard currency. The first
 * video starts a three-hour window, stored as seconds since midnight plus the day of the year, and
 * the third video in that window locks the button. CheckTime runs on shop open and on every
 * FixedUpdate while the shop is open: it either shows the countdown or ends the window. BuyPack
 * records one pending pack, which the purchase event credits when the IDs match.
 */
using Unibill;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class UnibillManager : MonoBehaviour
{
	public static UnibillManager instance;
	
	private PurchasableItem[] items;
	private UnibillPack curPack;
	
	private bool shopOpen = false;
    public GameObject VideoRewardDisabled;
    public Button VideoRewardButton;
    public Text LockedTime;
    private bool cooldownStarted = false;
    private int cooldownStartTime = 0;
    private int cooldownStartDay = 0;
    private int clicksPerHourCounter = 0;

	public void Init()
    {
		// instance is assigned only here, so Init must run before other classes call through it.
		instance = this;
        // PlayerPrefs has no bool type, so the flag is stored as 0 or 1.
        cooldownStarted = Convert.ToBoolean(PlayerPrefs.GetInt("cooldownStarted", 0));
        cooldownStartTime = PlayerPrefs.GetInt("cooldownStartTime", 0);
        cooldownStartDay = PlayerPrefs.GetInt("cooldownStartDay", 0);
        clicksPerHourCounter = PlayerPrefs.GetInt("clicksPerHourCounter", 0);

        if (cooldownStarted)
        {
            CheckTime();
            // Locks the button again after a restart if three videos were already watched in the
            // window.
            if (clicksPerHourCounter >= 3)
            {
                LockButton();
            }
        }
	}

    void FixedUpdate()
    {
        if (shopOpen)
        {
            if (cooldownStarted)
            {
                CheckTime();
            }
        }
    }

    void SetTime()
    {
        
        // Seconds since midnight. For example, 14:30:15 gives 52215.
        cooldownStartTime = (DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
        cooldownStartDay = DateTime.Now.DayOfYear;
        clicksPerHourCounter = 1;
        cooldownStarted = true;
        Dictionary<string, string> data = new Dictionary<string, string>();
        // The final 3 * 3600 argument equals the cooldown length in seconds.
        NativeNotification.CreateNotification(123, null, null, "New information has been found on enemy hideout", "Do you accept this mission?", data, false, new Color(0, 0, 0, 0), true, null, true, 3 * 3600);
        

        PlayerPrefs.SetInt("cooldownStarted", Convert.ToInt32(cooldownStarted));
        PlayerPrefs.SetInt("cooldownStartTime", cooldownStartTime);
        PlayerPrefs.SetInt("cooldownStartDay", cooldownStartDay);
        PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
    }

    void CheckTime()
    {

        // Any change of day ends the cooldown. A window started at 22:00 ends at 79200 + 10800 =
        // 90000, which is more than the 86399 seconds in a day, so only the day change can end it.
        if (Mathf.Abs(DateTime.Now.DayOfYear - cooldownStartDay) > 0)
        {
            TimerCompleted();
        }
        else
        {
            int totalTotalTimeInSeconds = (3 * 3600);
            int timeNow = DateTime.Now.Hour * 3600 + DateTime.Now.Minute * 60 + DateTime.Now.Second;
            int timeRemaining = (cooldownStartTime + totalTotalTimeInSeconds) - timeNow;
            if (cooldownStartTime + totalTotalTimeInSeconds <= timeNow)
            {
                TimerCompleted();
            }
            else
            {
                // Integer division happens before Floor. For example, 5025 seconds remaining shows
                // 1:23:45.
                LockedTime.text = string.Format("{0:0}:{1:00}:{2:00}", Mathf.Floor(timeRemaining / 3600), Mathf.Floor((timeRemaining % 3600) / 60), Mathf.Floor((timeRemaining % 3600) % 60));
            }
        }
    }

    void TimerCompleted()
    {
        cooldownStarted = false;
        VideoRewardDisabled.SetActive(false);
        VideoRewardButton.interactable = true;
        clicksPerHourCounter = 0;
        // Only the flag and the counter are saved; the stored start time is left as it is.
        PlayerPrefs.SetInt("cooldownStarted", Convert.ToInt32(cooldownStarted));
        PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
    }

    public void LockButton()
    {
        VideoRewardDisabled.SetActive(true);
        VideoRewardButton.interactable = false;
    }

	public void OpenShop()
	{
		shopOpen = true;
        CheckTime();
    }
	
	public void CloseShop()
	{
		shopOpen = false;
	}
	
	void Awake()
	{
		// Unibill is initialised in Awake, and its item list is cached before any OnEnable
		// subscription.
		Unibiller.Initialise (null);
		items = Unibiller.AllPurchasableItems;
	}
	
	void OnEnable()
	{
		Debug.Log("Unibill add Listener");
		// Subscribing here and unsubscribing in OnDisable keeps a single handler per enable.
		Unibiller.onPurchaseCompleteEvent += onPurchased;
	}

	void OnDisable()
	{
		Debug.Log("Unibill remove Listener");
		Unibiller.onPurchaseCompleteEvent -= onPurchased;
	}
	
	public void BuyPack(UnibillPack pack)
	{
		// Only one pack is pending at a time, so a second BuyPack replaces the first.
		curPack=pack;
		Unibiller.initiatePurchase(Unibiller.GetPurchasableItemById(pack.ID), string.Empty);
	}

	public void WatchVideoForGold()
	{
        Analytics.gua.sendEventHit("Video Ad", "Clicked Free Gold", null, -1);
        VideoAdHandler.instance.ShowAdvertisement(OnVideoCompleted);
	}

	public void OnVideoCompleted()
	{
		Account.instance.HardCurrency += 2;
		Account.instance.Save();
		MenuManager.instance.UpdateTopbar();
        Analytics.gua.sendEventHit("Video Ad", "Completed Free Gold", null, -1);
        // The first video sets the counter to 1 and later videos increment it, so the third
        // completed video in a window locks the button.
        if (!cooldownStarted)
        {
            SetTime();
        }
        else
        {
            clicksPerHourCounter++;
            PlayerPrefs.SetInt("clicksPerHourCounter", clicksPerHourCounter);
            if (clicksPerHourCounter >= 3)
            {
                LockButton();
            }
        }
    }

	void onPurchased(PurchaseEvent e)
	{
		// Only the event whose item ID matches the recorded pack is credited, and the pack is then
		// cleared.
		if(curPack.ID == e.PurchasedItem.Id)
		{
			curPack.CompletePurchase();
			curPack=null;
		}
	}

	void UnlockAllWeapons()
	{
		// Sets every weapon in Database to unlocked without saving.
		for(int i = 0; i < Database.instance.Weapons.Count; i++)
		{
			Database.instance.Weapons[i].Unlocked = true;
		}
	}

	void UnlockAllCustomization()
	{
		for(int i = 0; i < Database.instance.Clothing.Count; i++)
		{
			Database.instance.Clothing[i].Unlocked = true;
		}
		for(int i = 0; i < Database.instance.Hats.Count; i++)
		{
			Database.instance.Hats[i].Unlocked = true;
		}
		for(int i = 0; i < Database.instance.Glasses.Count; i++)
		{
			Database.instance.Glasses[i].Unlocked = true;
		}
	}

	void UnlockUnlimitedAmmo()
	{
		Account.instance.UnlimitedAmmo = true;
	}
}
