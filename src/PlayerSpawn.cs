/*
 * Marks a player start point; Room.ResetRoom reads radarLevel to choose the current radar.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
    public int radarLevel;
}
