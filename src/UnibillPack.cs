/*
 * Describes one hard-currency pack. InitiatePurchase hands it to UnibillManager, whose purchase
 * event calls CompletePurchase to credit Reward, refresh the top bar and save.
 */
using UnityEngine;

public class UnibillPack : MonoBehaviour
{
	public string ID;
	public float Price;
	public int Reward;
	public string CallToActionText;
	public string PromotionalText;

	public Sprite sprite;

	public void InitiatePurchase()
	{
		UnibillManager.instance.BuyPack(this);
	}

	public void CompletePurchase()
	{
		Account.instance.HardCurrency += Reward;
		MenuManager.instance.UpdateTopbar();	
		Account.instance.Save();
		Database.instance.Save();
	}
}
