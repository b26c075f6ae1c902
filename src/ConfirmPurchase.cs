using UnityEngine;

/// <summary>
/// Takes the price from the account when the balance covers it, then runs the purchase.
/// </summary>
public class ConfirmPurchase : MonoBehaviour {

	public static ConfirmPurchase instance;

	public GameObject NotEnoughCurrency;

	public void Init(){
		instance = this;
	}

	public void HandlePayment(int price, bool withSoft, System.Action onPaid){
		int balance = withSoft ? Account.instance.SoftCurrency : Account.instance.HardCurrency;

		if(balance < price){
			NotEnoughCurrency.SetActive(true);
			return;
		}

		if(withSoft){
			Account.instance.DecreaseSoftCurrency(price);
		}else{
			Account.instance.DecreaseHardCurrency(price);
		}

		onPaid();

		// The purchase callbacks save only the Database, so the spent currency is saved here.
		Account.instance.Save();
		MenuManager.instance.UpdateTopbar();
	}
}
