using UnityEngine;

/// <summary>
/// Marks the camera that follows the character.
/// </summary>
public class CharacterCamera : MonoBehaviour {

}
