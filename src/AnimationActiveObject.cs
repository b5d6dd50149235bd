/*
 * Hides obj whenever this component is enabled or disabled, and shows it once animClip's
 * normalized time passes time.
 */
using UnityEngine;

class AnimationActiveObject : MonoBehaviour
{
    public GameObject obj;
    public AnimationClip animClip;

    public float time;
    bool isActive;
    void OnEnable()
    {
        obj.SetActive(false);
        isActive = false;
    }
    void OnDisable()
    {
        obj.SetActive(false);
    }
    void Update()
    {
        if (!isActive)
        {
            if (animation[animClip.name].normalizedTime > time)
            {
                obj.SetActive(true);
                isActive = true;
            }
        }
    }
}
