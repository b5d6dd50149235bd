using UnityEngine;

/// <summary>
/// A turret bullet: flies at its target and hurts what it hits.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float damage = 1;
    public float speed = 60f;

    public void Init(Vector3 target, float angle)
    {
        throw new System.NotImplementedException();
    }
}
