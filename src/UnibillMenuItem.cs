/*
 * Fills one shop entry from its UnibillPack each time it is enabled, and starts that pack's
 * purchase on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnibillMenuItem : MonoBehaviour
{
	public UnibillPack myPack;

	public Text Price;
	public Text Reward;

	public Image Icon;

	public GameObject PromotionalContainer;
	public Text PromotionalText;
	public Text CallToActionText;

	void OnEnable()
	{
		Price.text = myPack.Price.ToString();
		Reward.text = MenuManager.instance.ConvertToSortedString(myPack.Reward);
		Icon.sprite = myPack.sprite;

		// An empty call-to-action hides the whole promotional container, but PromotionalText is
		// still assigned.
		if(myPack.CallToActionText == string.Empty)
		{
			PromotionalContainer.SetActive(false);
		}
		else
		{
			CallToActionText.text = myPack.CallToActionText;
		}
		PromotionalText.text = myPack.PromotionalText;

	}

	public void OnClick()
	{
		myPack.InitiatePurchase();
	}
}
