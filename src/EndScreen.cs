/*
 * Shows the result panel at the end of a mission and handles the optional reward video.
 * ShowEndScreen keeps the stats so that RewardVideoCallback, run by the ad handler, can add their
 * VideoReward to the soft currency and save.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using System.Text;

public class EndScreen : MonoBehaviour{

	public GameObject EndScreenHolder;

	public GameObject Victory;
	public GameObject Defeat;

	public Text SoftReward;
	public Text XPReward;
	public Text SoftBonus;
	public Text XPBonus;

	public GameObject VideoReward;
	public Text VideoAmount;

	public Text FailReason;

	LevelManager.CampaignStats curStats;

	public void ShowEndScreen(LevelManager.CampaignStats stats){
		curStats = stats;

		bool completed = stats.won;

		Victory.SetActive(completed);
		Defeat.SetActive(!completed);

		// A loss shows zero rewards and a reason taken from the last condition; any type other
		// than the two named ones reads as objectives failed.
		if(completed){
			SoftReward.text = MenuManager.instance.ConvertToSortedString(stats.Reward);
			XPReward.text = MenuManager.instance.ConvertToSortedString(stats.XP);
		}else{
			SoftReward.text = "0";
			XPReward.text = "0";

			if(stats.lastCondition == ObjectiveSet.ConditionTypes.Undetected){
				FailReason.text = "YOU WERE DETECTED";
			}else if(stats.lastCondition == ObjectiveSet.ConditionTypes.WithinTime){
				FailReason.text = "OUT OF TIME";
			}else{
				FailReason.text = "OBJECTIVES FAILED";
			}

		}

		// The video offer is reset each time, with the bonus amount hidden until the callback
		// fills it in.
		VideoReward.SetActive(true);
		VideoAmount.gameObject.SetActive(false);

		FadeManager.instance.DoFade(null, EndScreenHolder.gameObject.GetComponent<CanvasGroup>());
	}

	public void ShowRewardVideo(){
		Analytics.gua.sendEventHit ("Video Ad", "Clicked Double Reward", null, -1);
		VideoAdHandler.instance.ShowAdvertisement(RewardVideoCallback);
	}

	void RewardVideoCallback(){
		VideoReward.SetActive(false);

		VideoAmount.text = "+" + MenuManager.instance.ConvertToSortedString(curStats.VideoReward);
		VideoAmount.gameObject.SetActive(true);

		Account.instance.SoftCurrency += curStats.VideoReward;
		Account.instance.Save();

		Analytics.gua.sendEventHit ("Video Ad", "Complete Double Reward", null, -1);
	}

	/// <summary>
	/// Formats seconds as zero-padded minutes and seconds, e.g. 125.7 gives 02:05.
	/// </summary>
	private string getTime(float time){
		float seconds = Mathf.Floor(time % 60);
		float minutes = Mathf.Floor(time / 60);

		StringBuilder sb = new StringBuilder();
		sb.AppendFormat("{0:00}:{1:00}", minutes, seconds);

		return sb.ToString();
	}

	public void CloseEndScreen(){

		// Fades out only when the panel is active, so a second call does nothing.
		if(EndScreenHolder.gameObject.activeSelf){
			FadeManager.instance.DoFade(EndScreenHolder.gameObject.GetComponent<CanvasGroup>(), null);
		}
	}


}
