/*
 * Holds two camera anchors, one for the main selection view and one for slots.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
	public Transform MainSelectionCameraPosition;
	public Transform SlotCameraPosition;
}
