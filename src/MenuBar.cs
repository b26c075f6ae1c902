using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tab bar of the main menu. Screens and SelectedTabs are parallel lists: the mark of a tab is
/// on while its screen shows.
/// </summary>
public class MenuBar : MonoBehaviour {

	public List<GameObject> Screens = new List<GameObject>();
	public List<GameObject> SelectedTabs = new List<GameObject>();
	public GameObject NewContentBadge;

	public void ShowMenuBar(){
		gameObject.SetActive(true);
		SetMenu();
		CheckNewContent();
	}

	public void SetMenu(){
		for(int i = 0; i < Screens.Count; i++){
			SelectedTabs[i].SetActive(FadeManager.instance.IsShowing(Screens[i]));
		}
	}

	public void CheckNewContent(){
		bool newContent = false;
		foreach(Weapon weapon in Database.instance.Weapons){
			if(weapon.NewContent){
				newContent = true;
			}
		}
		NewContentBadge.SetActive(newContent);
	}
}
