/*
 * Runs the weapon dealer: an intro, an upgrade screen for a chosen category, and an armour
 * consumables screen. Opening fades in from the main or level-select menu, turns on the main
 * selection camera and refreshes new-content badges. Closing returns to the menu that
 * lastScreenIsLevelSelect points to and turns off every preview camera. The upgrade screen fills
 * WeaponSlots from the category and selects a weapon, and curSlot tracks the highlighted slot.
 * Armour is paid through ConfirmPurchase, with a price per tier, and its callback adds armour
 * capped at 100.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponDealer : MonoBehaviour
{
	public static WeaponDealer instance;

	[Serializable]
	public class WeaponCategory
	{
		public string Name;
		public GameObject NewContentImage;
		public List<Weapon> WeaponsInCategory = new List<Weapon>();
	}
	
	public List<WeaponCategory> weaponCategories = new List<WeaponCategory>();
	private WeaponCategory curCategory;
	private Weapon curWeapon;

	public List<WeaponSlot> WeaponSlots = new List<WeaponSlot>();
	public WeaponSlot curSlot;

	public GameObject WeaponDealerScreen;
	public GameObject IntroScreen;
	public GameObject UpgradeScreen;
	public GameObject ConsumablesScreen;

	public WeaponStats weaponStats;

	public GameObject MainSelectionCamera;

	public RectTransform ScrollBar;
	public RectTransform Slot;

	public Slider ArmorSlider;
	int curArmor;

	public Text armorAmountText;

	public void Init()
	{
		// instance is set only here, so Init must run before BackButton reaches this class.
		instance = this;
        for (int i = 0; i < WeaponSlots.Count; i++)
        {
			WeaponSlots[i].camera.gameObject.SetActive(false);
        }
		MainSelectionCamera.gameObject.SetActive(false);
	}
	
	public void ShowWeaponDealer()
	{
		if(MenuManager.instance.MainMenu.activeSelf)
		{
			// If neither menu is active, no fade runs, but the setup below still does.
			FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(),WeaponDealerScreen.GetComponent<CanvasGroup>());
		}
		else if(MenuManager.instance.LevelSelectionMenu.activeSelf)
		{
			FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(),WeaponDealerScreen.GetComponent<CanvasGroup>());
		}
		MenuManager.instance.menuBar.SetMenu();

		Analytics.gua.sendAppScreenHit("WeaponDealer");

		// Hiding the sub-screens leaves the intro as the only one GoBack can find active.
		UpgradeScreen.SetActive(false);
		ConsumablesScreen.SetActive(false);

		MainSelectionCamera.gameObject.SetActive(true);
		ShowIntro();
		CheckNewContent();
	}

	public void CloseWeaponDealer()
	{
		if(MenuManager.instance.lastScreenIsLevelSelect)
		{
			MenuManager.instance.ShowLevelSelectionMenu();
		}
		else
		{
			MenuManager.instance.ShowMainMenu();
		}

		for(int i = 0; i < WeaponSlots.Count; i++)
		{
			WeaponSlots[i].camera.gameObject.SetActive(false);
		}
		MainSelectionCamera.gameObject.SetActive(false);

		MenuManager.instance.menuBar.ShowMenuBar();
	}

	public void GoBack()
	{
		if(IntroScreen.activeSelf)
		{
			CloseWeaponDealer();
		}
		else if(UpgradeScreen.activeSelf)
		{
			FadeManager.instance.DoFade(UpgradeScreen.GetComponent<CanvasGroup>(),IntroScreen.GetComponent<CanvasGroup>());
			CheckNewContent();
		}
		else if(ConsumablesScreen.activeSelf)
		{
			FadeManager.instance.DoFade(ConsumablesScreen.GetComponent<CanvasGroup>(),IntroScreen.GetComponent<CanvasGroup>());
			CheckNewContent();
		}
	}

	public void ShowIntro()
	{
		IntroScreen.SetActive(true);
	}

	public void ShowWeaponUpgradeScreen(int index)
	{
		curCategory = weaponCategories[index];

		// Picks the last unlocked weapon that is followed by a locked one. Unlocked, unlocked,
		// locked, locked gives 1. If all are unlocked, or the first is locked, it stays 0.
		int unlockedIndex = 0;

		for(int i = 0; i < WeaponSlots.Count; i++)
		{
			// Weapons beyond WeaponSlots.Count are not shown, and spare slots are hidden together
			// with their cameras.
			if(i < curCategory.WeaponsInCategory.Count)
			{
				Weapon myWeapon = curCategory.WeaponsInCategory[i];
				WeaponSlots[i].gameObject.SetActive(true);
				WeaponSlots[i].camera.gameObject.SetActive(true);
				WeaponSlots[i].SetSlot(myWeapon);

				if(myWeapon.Unlocked && i+1 < curCategory.WeaponsInCategory.Count && !curCategory.WeaponsInCategory[i+1].Unlocked)
				{
					unlockedIndex = i;
				}
			}
			else
			{
				WeaponSlots[i].camera.gameObject.SetActive(false);
				WeaponSlots[i].gameObject.SetActive(false);
			}
        }

		// The scroll width is slot width times weapon count. For example, 200 × 6 = 1200.
		ScrollBar.sizeDelta = new Vector2(Slot.sizeDelta.x * curCategory.WeaponsInCategory.Count, ScrollBar.sizeDelta.y);

		SelectWeapon(unlockedIndex);

        FadeManager.instance.DoFade(IntroScreen.GetComponent<CanvasGroup>(),UpgradeScreen.GetComponent<CanvasGroup>());
	}

	public void SelectWeapon(int index)
	{
		// index must be valid in both the category list and WeaponSlots.
		curWeapon = curCategory.WeaponsInCategory[index];
		weaponStats.SetWeapon(curWeapon);
		MainSelectionCamera.transform.position = curWeapon.MenuModel.MainSelectionCameraPosition.position;
		WeaponSlots[index].SetSelected();
		// The previous slot is deselected only when it differs, so choosing the same slot again
		// keeps its highlight.
		if(curSlot != null && curSlot != WeaponSlots[index])
		{
			curSlot.SetDeselected();
		}
		curSlot = WeaponSlots[index];
	}

	public void ShowConsumablesScreen()
	{
        ArmorSlider.maxValue = 100;
        ArmorSlider.value = Account.instance.BodyArmor;
        armorAmountText.text = "Current Armor: " + Account.instance.BodyArmor + "%";

        FadeManager.instance.DoFade(IntroScreen.GetComponent<CanvasGroup>(), ConsumablesScreen.GetComponent<CanvasGroup>());
	}
    
    public void BuyArmor(int armor)
    {
        // Tiers 0, 1 and 2 cost 2, 3 and 5 and add 25, 50 and 100. Any other value does nothing.
        // The tier is stored so the callback knows which one was paid for.
        curArmor = armor;
        if(curArmor == 0)
        {
            ConfirmPurchase.instance.HandlePayment(2, false, onArmorPurchase);
        }
        else if(curArmor == 1)
        {
            ConfirmPurchase.instance.HandlePayment(3, false, onArmorPurchase);
        }
        else if (curArmor == 2)
        {
            ConfirmPurchase.instance.HandlePayment(5, false, onArmorPurchase);
        }
    }

	public void onArmorPurchase()
	{
		if(curArmor == 0)
		{
			// For example, 80 plus 25 gives 105, which is clamped to 100.
			Account.instance.BodyArmor = Mathf.Clamp(Account.instance.BodyArmor + 25, 0, 100);
			Analytics.gua.sendEventHit("Bought Armor", "25% at level" + Account.instance.CampaignLevel, null, -1);
        }
		else if(curArmor == 1)
		{
			Account.instance.BodyArmor = Mathf.Clamp(Account.instance.BodyArmor + 50, 0, 100);
			Analytics.gua.sendEventHit("Bought Armor", "50% at level" + Account.instance.CampaignLevel, null, -1);
        }
		else if(curArmor == 2)
		{
			Account.instance.BodyArmor = Mathf.Clamp(Account.instance.BodyArmor + 100, 0, 100);
			Analytics.gua.sendEventHit("Bought Armor", "100% at level" + Account.instance.CampaignLevel, null, -1);
        }

        ArmorSlider.value = Account.instance.BodyArmor;
        armorAmountText.text = "Current Armor: " + Account.instance.BodyArmor + "%";
        Account.instance.Save();
    }
	
	public void CheckNewContent()
	{
		foreach(WeaponCategory weaponCategory in weaponCategories)
		{
			bool newStuffInCategory = false;
			foreach(Weapon myWeapon in weaponCategory.WeaponsInCategory)
			{
				// One flagged weapon is enough, so the scan stops at the first.
				if(myWeapon.NewContent)
				{
					newStuffInCategory = true;
					break;
				}
			}
			weaponCategory.NewContentImage.SetActive(newStuffInCategory);
		}
	}
}
