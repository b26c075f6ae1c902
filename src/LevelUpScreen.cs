/*
 * Displays the new level and reward; closing hides the panel, refreshes the menu, then rechecks
 * experience while below the level cap.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScreen : MonoBehaviour {

    public Text LevelText;
    public Text RewardText;

    public void ShowLevelUp(int level, int reward) {
        gameObject.SetActive(true);

        LevelText.text = "Level " + level;
        RewardText.text = "+" + reward;
    }

    public void CloseLevelUp() {
        gameObject.SetActive(false);
        MenuManager.instance.UpdateTopbar();
        MenuManager.instance.menuBar.CheckNewContent();

        if (Account.instance.PlayerLevel < Account.instance.MaxLevel) {
            // The index is PlayerLevel - 1, so at level 3 entry 2 of ExperienceList goes to
            // CheckExperience.
            int requiredXPForNextLevel = Database.instance.ExperienceList[Account.instance.PlayerLevel - 1];
            Account.instance.CheckExperience(requiredXPForNextLevel);
        }
    }
}
