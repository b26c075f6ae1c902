/*
 * Runs a shop panel for one weapon. SetWeapon takes the Weapon, stores it and fills in the name,
 * rating, upgrade sliders, prices and buy buttons from it, so it must be called before any other
 * method, because they all read myWeapon. Each Buy method works out a price and passes it to
 * ConfirmPurchase.instance.HandlePayment with a callback. That callback, an Unlock or Upgrade
 * method, changes the weapon, calls Database.instance.Save, redraws the panel through SetWeapon
 * and sends an analytics event. Each of the four upgrade stats runs from level 0 to level 4.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponStats : MonoBehaviour {

	public Slider DamageFill;
	public Slider ClipSizeFill;
	public Slider FireRateFill;
	public Slider ReloadTimeFill;
	public Text DamageCost;
	public Text ClipSizeCost;
	public Text FireRateCost;
	public Text ReloadTimeCost;
	public GameObject BuyDamageItems;
	public GameObject BuyClipSizeItems;
	public GameObject BuyFireRateItems;
	public GameObject BuyReloadItems;
	public GameObject BuyAllWithHardButton;
	public Text BuyAllWithHardPrice;
	public Text SoftCost;
	public Text HardCost;
	public GameObject SoftButton;
	public GameObject HardButton;
	public GameObject Locked;
	public GameObject NotLocked;
	public Button SoftButtonComponent;
	public Text LevelRequirementText;
	public Text WeaponName;
	public Text WeaponRating;
	

	public Image Star1;
	public Image Star2;
	public Image Star3;
	public Image Star1Fill;
	public Image Star2Fill;
	public Image Star3Fill;
	public Image Star4Fill;

	public GameObject BoughtState;
	public GameObject NotBoughtState;

	private Weapon myWeapon;
	/// <summary>
	/// Holds the currency picked in BuyWeapon, so that UnlockWeapon, which runs later as the
	/// payment callback, can report the right analytics event.
	/// </summary>
	private bool buyingWeaponWithSoft = true;

	public void SetWeapon(Weapon weapon)
	{		
		myWeapon = weapon;
		
		WeaponName.text = weapon.Name;
		BoughtState.SetActive(weapon.Unlocked);
		NotBoughtState.SetActive(!weapon.Unlocked);

		// The rating runs from the base value up to 1.5 times the base, spread over 16 steps (4
		// stats with 4 levels each). For example, DPS 10 gives 600 to 900 with 18.75 per step, so
		// one damage level adds round(18.75) = 19 and gives 619.
		int weaponValue = Mathf.RoundToInt(weapon.DPS * 60);
		int lastWeaponValue = Mathf.RoundToInt(weaponValue * 1.5f);
		float amountPerUpgrade = (lastWeaponValue - weaponValue) / 16f;
		int weaponRating = 
			Mathf.RoundToInt(myWeapon.DamageUpgrade * amountPerUpgrade) +
				Mathf.RoundToInt(myWeapon.ClipSizeUpgrade * amountPerUpgrade) +
				Mathf.RoundToInt(myWeapon.SpeedUpgrade * amountPerUpgrade) +
				Mathf.RoundToInt(myWeapon.ReloadTimeUpgrade * amountPerUpgrade);

		// Each stat is rounded on its own, so the clamp keeps the total within base..max.
		weaponRating = Mathf.Clamp (weaponRating + weaponValue, weaponValue, lastWeaponValue);	


		WeaponRating.text = weaponRating + " / " + lastWeaponValue;

		if(weapon.Unlocked)
		{
			DamageFill.maxValue = 4;
			ClipSizeFill.maxValue = 4;
			FireRateFill.maxValue = 4;
			ReloadTimeFill.maxValue = 4;

			DamageFill.minValue = 0;
			ClipSizeFill.minValue = 0;
			FireRateFill.minValue = 0;
			ReloadTimeFill.minValue = 0;

			DamageFill.value = weapon.DamageUpgrade;
			ClipSizeFill.value = weapon.ClipSizeUpgrade;
			FireRateFill.value = weapon.SpeedUpgrade;
			ReloadTimeFill.value = weapon.ReloadTimeUpgrade;


			int fullUpgrade = myWeapon.FullUpgradeGoldPrice;

			// The full price is an int, so this is integer division, and each maxed stat takes off
			// one quarter. For example, 1000 with two stats at 4 shows 500.
			int divideBy4 = Mathf.FloorToInt(fullUpgrade/4);

			if(myWeapon.DamageUpgrade == 4)
			{
				BuyDamageItems.SetActive(false);
				fullUpgrade -= divideBy4;
			}
			else
			{
				BuyDamageItems.SetActive(true);
				// UpgradePrices is indexed by the current level, so index n is the price of
				// reaching level n+1; this is only read while the level is below 4.
				DamageCost.text = MenuManager.instance.ConvertToSortedString(myWeapon.UpgradePrices[myWeapon.DamageUpgrade] );
			}

			if(myWeapon.ClipSizeUpgrade == 4)
			{
				BuyClipSizeItems.SetActive(false);
				fullUpgrade -= divideBy4;
			}
			else
			{
				BuyClipSizeItems.SetActive(true);
				ClipSizeCost.text = MenuManager.instance.ConvertToSortedString(myWeapon.UpgradePrices[myWeapon.ClipSizeUpgrade] );
			}

			if(myWeapon.SpeedUpgrade == 4)
			{
				BuyFireRateItems.SetActive(false);
				fullUpgrade -= divideBy4;
			}
			else
			{
				BuyFireRateItems.SetActive(true);
				FireRateCost.text = MenuManager.instance.ConvertToSortedString(myWeapon.UpgradePrices[myWeapon.SpeedUpgrade] );
			}

			if(myWeapon.ReloadTimeUpgrade == 4)
			{
				BuyReloadItems.SetActive(false);
				fullUpgrade -= divideBy4;
			}
			else
			{
				BuyReloadItems.SetActive(true);
				ReloadTimeCost.text = MenuManager.instance.ConvertToSortedString(myWeapon.UpgradePrices[myWeapon.ReloadTimeUpgrade] );

			}
			BuyAllWithHardPrice.text = MenuManager.instance.ConvertToSortedString( fullUpgrade);


			if(	myWeapon.DamageUpgrade == 4 &&
				myWeapon.ClipSizeUpgrade == 4&&
				myWeapon.SpeedUpgrade == 4 &&
				myWeapon.ReloadTimeUpgrade == 4)
			{
				BuyAllWithHardButton.SetActive(false);
			}
			else
			{
				BuyAllWithHardButton.SetActive(true);
			}
		}
		else
		{

			HardCost.text = MenuManager.instance.ConvertToSortedString(weapon.HardPrice);

			// A negative requirement hides the soft-currency button, and Locked and NotLocked are
			// left as they were.
			if(weapon.LevelRequirement < 0)
			{
				SoftButton.SetActive (false);
			}
			else 
			{
				// If the player's level meets the requirement, the soft price is shown and the
				// button works. Otherwise the button is shown but disabled, with the required
				// level on it.
				if(weapon.LevelRequirement <= Account.instance.PlayerLevel)
				{
					SoftButton.SetActive (true);
					SoftCost.text = MenuManager.instance.ConvertToSortedString(weapon.SoftPrice);

					Locked.SetActive(false);
					NotLocked.SetActive(true);
					SoftButtonComponent.interactable = true;
				}
				else if(weapon.LevelRequirement > Account.instance.PlayerLevel)
				{
					SoftButton.SetActive (true);
					LevelRequirementText.text = weapon.LevelRequirement.ToString();

					Locked.SetActive(true);
					NotLocked.SetActive(false);
					SoftButtonComponent.interactable = false;
				}
			}

		}

		SetStars ();
	}

	public void SetStars()
	{
		// Spreads a fractional Stars value over four fill images, one unit each. Each image gets
		// the part of the value inside its range, and the images past it are emptied. For example,
		// 2.5 fills Star1 and Star2, sets Star3 to 0.5 and Star4 to 0.
		if(myWeapon.Stars > 1)
		{
			Star1Fill.fillAmount = 1;
		}
		else
		{
			Star1Fill.fillAmount = myWeapon.Stars;
			Star2Fill.fillAmount = 0;
			Star3Fill.fillAmount = 0;
			Star4Fill.fillAmount = 0;

			return;
		}



		if(myWeapon.Stars > 2)
		{
			Star2Fill.fillAmount = 1;
		}
		else
		{
			Star2Fill.fillAmount = myWeapon.Stars -1;
			Star3Fill.fillAmount = 0;
			Star4Fill.fillAmount = 0;

			return;
		}
		
		if(myWeapon.Stars > 3)
		{
			Star3Fill.fillAmount = 1;
		}
		else
		{
			Star3Fill.fillAmount = myWeapon.Stars -2 ;
			Star4Fill.fillAmount = 0;

			return;
		}

		if(myWeapon.Stars > 4)
		{
			Star4Fill.fillAmount = 1;
		}
		else
		{

			Star4Fill.fillAmount = myWeapon.Stars -3 ;


			return;
		}
	}

	/// <summary>
	/// The price comes from the currency chosen, and UnlockWeapon runs as the callback after
	/// payment.
	/// </summary>
	public void BuyWeapon(bool withSoft)
	{
		int shownCurrency;

		if(withSoft)
			shownCurrency = myWeapon.SoftPrice;
		else 
			shownCurrency = myWeapon.HardPrice;

		buyingWeaponWithSoft = withSoft;
		ConfirmPurchase.instance.HandlePayment( shownCurrency, withSoft, UnlockWeapon);
	}

	/// <summary>
	/// Marks the weapon unlocked and redraws it, refreshes the account inventory, saves, equips the
	/// weapon by myIndex, and then selects the dealer's current slot again.
	/// </summary>
	public void UnlockWeapon()
	{
		myWeapon.Unlocked = true;
		SetWeapon(myWeapon);
		Account.instance.SetWeaponInventory();
		Database.instance.Save();
		MenuManager.instance.PlayerCustomization.EquippedWeapon = myWeapon.myIndex;
		MenuManager.instance.CustomizeCharacter();

		MenuManager.instance.AskToRate = true;

		WeaponDealer.instance.curSlot.SetSelected();

		if(buyingWeaponWithSoft)
			Analytics.gua.sendEventHit("Bought Weapon with Soft Currency", myWeapon.Name, null, -1);
		else
			Analytics.gua.sendEventHit("Bought Weapon with Hard Currency", myWeapon.Name, null, -1);
	}

	/// <summary>
	/// Repeats the quarter discount from SetWeapon so that the price charged matches the one shown;
	/// both places must change together. Passing false charges hard currency.
	/// </summary>
	public void BuyAllWithHard()
	{
		int shownCurrency = myWeapon.FullUpgradeGoldPrice;
		int divideBy4 = Mathf.FloorToInt(shownCurrency/4);
	

		if(myWeapon.DamageUpgrade == 4)
		{
			shownCurrency -= divideBy4;
		}

		if(myWeapon.ClipSizeUpgrade == 4)
		{
			shownCurrency -= divideBy4;
		}

		if(myWeapon.SpeedUpgrade == 4)
		{
			shownCurrency -= divideBy4;
		}

		if(myWeapon.ReloadTimeUpgrade == 4)
		{
			shownCurrency -= divideBy4;
		}

		ConfirmPurchase.instance.HandlePayment(shownCurrency, false, UpgradeAll);
	}

	/// <summary>
	/// Puts all four stats at the top level at once. SetWeapon then hides each per-stat buy button
	/// and the buy-all button.
	/// </summary>
	public void UpgradeAll()
	{
		myWeapon.DamageUpgrade = 4;
		myWeapon.ClipSizeUpgrade = 4;
		myWeapon.SpeedUpgrade = 4;
		myWeapon.ReloadTimeUpgrade = 4;

		Database.instance.Save();
		SetWeapon(myWeapon);

		Analytics.gua.sendEventHit("Bought All Upgrades with Hard Currency", myWeapon.Name, null, -1);
	}

	/// <summary>
	/// Charges soft currency (true) at the price for the next level. SetWeapon hides this button
	/// once the level is 4.
	/// </summary>
	public void BuyDamage()
	{
		int shownCurrency = myWeapon.UpgradePrices[myWeapon.DamageUpgrade];

		ConfirmPurchase.instance.HandlePayment(shownCurrency, true, UpgradeDamage);
	}

	/// <summary>
	/// Adds one level; the redraw shows the price of the following level, or hides the button at 4.
	/// </summary>
	public void UpgradeDamage()
	{
		myWeapon.DamageUpgrade++;

		Database.instance.Save();
		SetWeapon(myWeapon);

		Analytics.gua.sendEventHit("Bought Damage Upgrade with Soft", myWeapon.Name, null, -1);
	}

	/// <summary>
	/// Works the same way as BuyDamage, using the clip size level.
	/// </summary>
	public void BuyClipSize()
	{
		int shownCurrency = myWeapon.UpgradePrices[myWeapon.ClipSizeUpgrade];
		
		ConfirmPurchase.instance.HandlePayment(shownCurrency, true, UpgradeClip);
	}

	public void UpgradeClip()
	{
		myWeapon.ClipSizeUpgrade++;
		
		Database.instance.Save();
		SetWeapon(myWeapon);

		Analytics.gua.sendEventHit("Bought ClipSize Upgrade with Soft", myWeapon.Name, null, -1);
	}

	/// <summary>
	/// Works the same way as BuyDamage, using SpeedUpgrade, which the panel shows as fire rate.
	/// </summary>
	public void BuyFireRate()
	{
		int shownCurrency = myWeapon.UpgradePrices[myWeapon.SpeedUpgrade];
		
		ConfirmPurchase.instance.HandlePayment(shownCurrency, true, UpgradeFireRate);	
	}

	public void UpgradeFireRate()
	{
		myWeapon.SpeedUpgrade++;
		
		Database.instance.Save();
		SetWeapon(myWeapon);

		Analytics.gua.sendEventHit("Bought FireRate Upgrade with Soft", myWeapon.Name, null, -1);
	}

	/// <summary>
	/// Works the same way as BuyDamage, using the reload time level.
	/// </summary>
	public void BuyReloadTime()
	{
		int shownCurrency = myWeapon.UpgradePrices[myWeapon.ReloadTimeUpgrade];
		
		ConfirmPurchase.instance.HandlePayment(shownCurrency, true, UpgradeReload);
	}

	public void UpgradeReload()
	{
		myWeapon.ReloadTimeUpgrade++;
		
		Database.instance.Save();
		SetWeapon(myWeapon);

		Analytics.gua.sendEventHit("Bought Reload Upgrade with Soft", myWeapon.Name, null, -1);
	}
}
