using UnityEngine;

/// <summary>
/// A character running on the track.
/// </summary>
public class CharacterControl : MonoBehaviour
{
    public Character character = new Character();
    /// <summary>
    /// Whether entering a road makes it GroundManager's current road.
    /// </summary>
    public bool changeCurGround = true;
}
