/*
 * Shows one randomly picked tip each time the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenTip : MonoBehaviour
{
    public Text textContainer;
    public List<string> LoadingTips=new List<string>();

    void OnEnable()
    {
        // The integer Range excludes Count, so every tip index can be drawn.
        textContainer.text =LoadingTips[UnityEngine.Random.Range(0, LoadingTips.Count)];
    }
   
}
