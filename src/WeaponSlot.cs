/*
 * One slot in a selection list, paired with a camera moved to the item's slot anchor.
 * SetSlot(Weapon) shows the raw icon with the locked and new badges. SetSlot(CustomizeItem) shows
 * a sprite instead and leaves myWeapon unchanged. SetSelected clears the weapon's NewContent flag,
 * which WeaponDealer reads for category badges.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
	public Transform camera;

	public RawImage RawIcon;
	public Image Icon;

	public Image Selected;
	public Image Locked;
	public Image NewContent;
	public Weapon myWeapon;

	public void SetSlot(Weapon weapon)
	{
		
		myWeapon = weapon;
		camera.position = myWeapon.MenuModel.SlotCameraPosition.position;

		// The null checks let a slot have only one of the two icons.
		if(RawIcon != null)		RawIcon.gameObject.SetActive(true);
		if(Icon != null)	Icon.gameObject.SetActive(false);

		NewContent.gameObject.SetActive(weapon.NewContent);

		Locked.gameObject.SetActive(!weapon.Unlocked);
		Selected.gameObject.SetActive(false);
	}

	public void SetSlot(CustomizeItem item)
	{
		camera.position = item.MenuModel.SlotCameraPosition.position;

		RawIcon.gameObject.SetActive(false);
		Icon.gameObject.SetActive(true);
		Icon.sprite = item.MenuIcon;
	}

	public void SetSelected()
	{
		// Needs myWeapon set by SetSlot(Weapon) first.
		NewContent.gameObject.SetActive(false);
		myWeapon.NewContent = false;
		Selected.gameObject.SetActive(true);
		Locked.gameObject.SetActive(!myWeapon.Unlocked);
	}

	public void SetDeselected()
	{
		Selected.gameObject.SetActive(false);
	}
}
