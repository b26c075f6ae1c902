/*
 * Drives the character customization screen: it fades in from whichever menu is open, fills a row
 * of item slots from one category, and shows buy or equip buttons for the selected item.
 * ShowCustomizeItemCategory sets curCategory and SelectWeapon sets curItem, and the equip, buy and
 * unlock handlers act on that pair, so a category must be shown before any of them run. Equipping
 * or unlocking writes the item's Index into the player customization, reapplies the look and saves
 * the account.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;


public class CustomizeMenu : MonoBehaviour{

	public static CustomizeMenu instance;

	[System.Serializable]

	public enum CustomizeType{
		Clothing,
		Hats
	}

	[System.Serializable]
	public class ItemCategory{
		public string Name;
		public CustomizeType customizeType;
		public List<CustomizeItem> CustomizablesInCategory;
	}

	/// <summary>
	/// Set by ShowCustomizeItemCategory and SelectWeapon respectively; every button handler reads
	/// them.
	/// </summary>
	ItemCategory curCategory;
	CustomizeItem curItem;

	public GameObject CustomizeItemScreen;
	public GameObject MainSelectionCamera;
	public List<ItemCategory> itemCategories = new List<ItemCategory>();

	public RectTransform ScrollBar;
	public RectTransform Slot;

	public List<WeaponSlot> ItemSlots = new List<WeaponSlot>();

	public Text WeaponName;
	public Text SoftPrice;
	public Text HardPrice;
	public GameObject SoftButton;
	public GameObject HardButton;
	public GameObject EquipButton;

	/// <summary>
	/// Remembers the currency chosen in BuyItem so the later UnlockItem callback can report it to
	/// analytics.
	/// </summary>
	bool buyingItemWithSoft = true;

	public void Init(){
		instance = this;
	}
		
	public void ShowCustomizeMenu(){

		// Only the main menu or level selection is faded out; if neither is active, no fade
		// happens here.
		if(MenuManager.instance.MainMenu.activeSelf){
			FadeManager.instance.DoFade(MenuManager.instance.MainMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>());
		}else if(MenuManager.instance.LevelSelectionMenu.activeSelf){
			FadeManager.instance.DoFade(MenuManager.instance.LevelSelectionMenu.GetComponent<CanvasGroup>(), CustomizeItemScreen.GetComponent<CanvasGroup>());
		}
		MenuManager.instance.menuBar.SetMenu();
		Analytics.gua.sendAppScreenHit("CustomizeMenu");
		MainSelectionCamera.gameObject.SetActive(true);
		// Opens the category at position 1 of itemCategories, so the list needs at least two
		// entries.
		ShowCustomizeItemCategory(1);
	}

	public void CloseCustomizeMenu(){

		if(MenuManager.instance.lastScreenIsLevelSelect){
			MenuManager.instance.ShowLevelSelectionMenu();
		}else{
			MenuManager.instance.ShowMainMenu();
		}

		// Every slot camera is switched off on exit, including those of slots already hidden.
		for (int i = 0; i < ItemSlots.Count; i++) {
			ItemSlots[i].camera.gameObject.SetActive(false);
		}
		MainSelectionCamera.gameObject.SetActive(false);

		MenuManager.instance.menuBar.ShowMenuBar();
	}

	public void GoBack(){
		CloseCustomizeMenu();
	}

	public void ShowCustomizeItemCategory(int index){
		curCategory = itemCategories [index];

		// Preselects the last unlocked item that sits right before a locked one; e.g. unlock
		// states U,U,L,L give 1, and if no unlocked item is followed by a locked one it stays 0.
		int unlockedIndex = 0;

		// Slots beyond the category's item count are hidden with their cameras, so the slot list
		// caps how many items can be shown.
		for(int i = 0; i < ItemSlots.Count; i ++){
			if(i < curCategory.CustomizablesInCategory.Count){
				CustomizeItem item = curCategory.CustomizablesInCategory[i];

				ItemSlots[i].gameObject.SetActive(true);
				ItemSlots[i].camera.gameObject.SetActive(true);

				ItemSlots[i].SetSlot(item);

				if(item.Unlocked == true && i + 1 < curCategory.CustomizablesInCategory.Count && curCategory.CustomizablesInCategory[i + 1].Unlocked == false){
					unlockedIndex = i;
				}
			}else{
				ItemSlots[i].camera.gameObject.SetActive(false);
				ItemSlots[i].gameObject.SetActive(false);
			}
		}
			
		SelectWeapon(unlockedIndex);
		// Content width is slot width times item count, e.g. 200-wide slots and 5 items give 1000;
		// the height is kept.
		ScrollBar.sizeDelta = new Vector2(Slot.sizeDelta.x * curCategory.CustomizablesInCategory.Count,ScrollBar.sizeDelta.y);
	}

	public void SelectWeapon(int index){
		curItem = curCategory.CustomizablesInCategory [index];

		MainSelectionCamera.transform.position = curItem.MenuModel.MainSelectionCameraPosition.position;

		WeaponName.text = curItem.Name;

		// The equipped index for the category's type is compared with the item's Index to pick
		// which buttons show.
		int curEquipment = 0;

		if(curCategory.customizeType == CustomizeType.Clothing){
			curEquipment = MenuManager.instance.PlayerCustomization.EquippedClothing;
		}else{
			curEquipment = MenuManager.instance.PlayerCustomization.EquippedHat;
		}

		// An equipped item shows no buttons; a locked one always shows the hard price and shows
		// the soft price only when it is above zero; an unlocked but unequipped one shows only
		// Equip.
		if(curEquipment == curItem.Index){
			EquipButton.gameObject.SetActive(false);
			SoftButton.gameObject.SetActive(false);
			HardButton.gameObject.SetActive(false);
		}else{
			if(curItem.Unlocked == false){
				EquipButton.gameObject.SetActive(false);
				HardButton.gameObject.SetActive(true);

				HardPrice.text = MenuManager.instance.ConvertToSortedString(curItem.HardPrice);

				if(curItem.SoftPrice > 0){
					SoftButton.gameObject.SetActive(true);
					SoftPrice.text = MenuManager.instance.ConvertToSortedString(curItem.SoftPrice);
				}else{
					SoftButton.gameObject.SetActive(false);
				}

			}else{
				EquipButton.gameObject.SetActive(true);
				SoftButton.gameObject.SetActive(false);
				HardButton.gameObject.SetActive(false);
			}
		}
	}

	public void EquipItem(){
		if(curCategory.customizeType == CustomizeType.Clothing){
			MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;
		}else{
			MenuManager.instance.PlayerCustomization.EquippedHat = curItem.Index;
		}	

		MenuManager.instance.CustomizeCharacter();
		Account.instance.Save();

		// Passes curItem.Index to SelectWeapon, which uses it as a position in the current
		// category list.
		SelectWeapon(curItem.Index);
	}

	public void BuyItem(bool withSoft){

		int price = withSoft ? curItem.SoftPrice : curItem.HardPrice;
	
		buyingItemWithSoft = withSoft;

		// UnlockItem is handed to ConfirmPurchase as the callback; nothing here changes until it
		// is called.
		ConfirmPurchase.instance.HandlePayment(price, withSoft, UnlockItem);
	}


	/// <summary>
	/// Marks the item unlocked and equips it at once, then reapplies the look, refreshes the
	/// buttons and saves before setting the rate prompt flag and sending the purchase event.
	/// </summary>
	public void UnlockItem(){
		curItem.Unlocked = true;

		if(curCategory.customizeType == CustomizeType.Clothing){
			MenuManager.instance.PlayerCustomization.EquippedClothing = curItem.Index;
		}else{
			MenuManager.instance.PlayerCustomization.EquippedHat = curItem.Index;
		}	

		MenuManager.instance.CustomizeCharacter();

		SelectWeapon(curItem.Index);
		Account.instance.Save();
		MenuManager.instance.AskToRate = true;

		if (buyingItemWithSoft) {
			Analytics.gua.sendEventHit ("Bought Weapon with Soft Currency", curItem.Name, null, -1);
		} else {
			Analytics.gua.sendEventHit ("Bought Weapon with Hard Currency", curItem.Name, null, -1);
		}
	}

}
