/*
 * One row of the objective list, with a label, subtext and a check mark for completion; the
 * current row is drawn white and the others grey.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveEntry : MonoBehaviour {

	public Text Label;
	public Text SubText;
	public GameObject CheckEmpty;
	public GameObject CheckFull;
	public Text curObjectiveText;

	public void SetEntry(string text, string subtext = ""){
		Label.text = text;
		SubText.text = subtext;
		CheckFull.SetActive(false);
	}

	public void SetEntry(int curIndex, int maxIndex, string text, string subtext = ""){
		Label.text = text;
		SubText.text = subtext;
		CheckFull.SetActive(false);
		// curIndex counts from zero, so curIndex 0 with maxIndex 3 shows "1/3".
		curObjectiveText.text = (curIndex+1).ToString()+"/"+maxIndex.ToString();
	}

	public void UpdateSubText(string text){
		SubText.text = text;
	}

	public void SetCompleted(){
		CheckFull.SetActive(true);
	}

	public void SetCurrent(){
		Label.color = Color.white;
		SubText.color = Color.white;
	}

	public void UnsetCurrent(){
		Label.color = Color.grey;
		SubText.color = Color.grey;
	}
}
