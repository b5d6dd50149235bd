using UnityEngine;

/// <summary>
/// Drives the Animator of a model shown in the UI.
/// </summary>
public class UIAnimatorControl : MonoBehaviour
{
    public Animator animator;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
    }
}
