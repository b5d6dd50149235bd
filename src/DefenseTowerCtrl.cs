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

    public void OnHurt(float damage)
    {
        throw new System.NotImplementedException();
    }
}
