using UnityEngine;

/// <summary>
/// A piece of clothing, a hat or glasses sold in the customize menu. Index is its place in its
/// list and the index of its model in PlayerCustomization.
/// </summary>
public class CustomizeItem : MonoBehaviour {

	public string Name;
	public int Index;
	public bool Unlocked;
	public int SoftPrice;
	public int HardPrice;
	public Sprite MenuIcon;
	public WeaponItem MenuModel;
}
