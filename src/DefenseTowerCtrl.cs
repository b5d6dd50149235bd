using UnityEngine;

/// <summary>
/// A tower beside the player that takes monsters' hits while it stands.
/// </summary>
public class DefenseTowerCtrl : MonoBehaviour
{
    public float health = 10f;

    public bool IsActive
    {
        get { return gameObject.activeInHierarchy && health > 0; }
    }

    /// <summary>
    /// The hit comes off the tower's health; with none left it no longer stands.
    /// </summary>
    public void OnHurt(float damage)
    {
        health -= damage;
    }
}
