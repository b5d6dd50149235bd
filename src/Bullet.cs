using UnityEngine;

/// <summary>
/// A turret bullet: flies at its target and hurts what it hits.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float damage = 1;
    public float speed = 60f;
    public float lifeTime = 2f;

    private float lifeTimer;
    private int enemyLayer;
    private RaycastHit hit;

    void Awake()
    {
        enemyLayer = (1 << LayerMask.NameToLayer("Obstacle")) | (1 << LayerMask.NameToLayer("Npc"));
    }

    /// <summary>
    /// Keeps the heading its fire point gave it (the turret has turned to the target), turned angle
    /// degrees about the vertical axis.
    /// </summary>
    public void Init(Vector3 target, float angle)
    {
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.up) * transform.rotation;
        lifeTimer = lifeTime;
    }

    /// <summary>
    /// Moves one step forward; an enemy on the way gets OnHurt(damage) and the bullet ends there.
    /// </summary>
    void Update()
    {
        float step = speed * Time.deltaTime;
        if (Physics.Raycast(transform.position, transform.forward, out hit, step, enemyLayer))
        {
            hit.transform.SendMessageUpwards("OnHurt", damage, SendMessageOptions.DontRequireReceiver);
            Recycle();
            return;
        }
        transform.position += transform.forward * step;
        lifeTimer -= Time.deltaTime;
        if (lifeTimer <= 0)
            Recycle();
    }

    /// <summary>
    /// Back to the spawn pool; the preview scene has none, so its bullets are destroyed.
    /// </summary>
    void Recycle()
    {
        if (SpawnManager.Instance != null)
            SpawnManager.Instance.AddObjectToPool(gameObject);
        else
            Destroy(gameObject);
    }
}
