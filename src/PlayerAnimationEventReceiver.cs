using UnityEngine;

namespace Role.Player
{
    /// <summary>
    /// Receives the animation events raised on the player's Animator object.
    /// </summary>
    public class PlayerAnimationEventReceiver : MonoBehaviour
    {
    }
}
