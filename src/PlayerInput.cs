using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buffer of the player's swipes, read from the pointer: one swipe per press, once it has moved
/// swipeDistance pixels.
/// </summary>
[System.Serializable]
public class PlayerInput
{
    public enum Swipe { Left, Right, Up, Down }

    public float swipeDistance = 50f;

    private Queue<Swipe> buffer = new Queue<Swipe>();
    private bool isDown = false;
    private bool swiped = false;
    private Vector3 downPosition;

    public void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            isDown = false;
            return;
        }
        Vector3 position = Input.mousePosition;
        if (!isDown)
        {
            isDown = true;
            swiped = false;
            downPosition = position;
        }
        else if (!swiped && (position - downPosition).magnitude >= swipeDistance)
        {
            Vector3 delta = position - downPosition;
            swiped = true;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                buffer.Enqueue(delta.x < 0 ? Swipe.Left : Swipe.Right);
            else
                buffer.Enqueue(delta.y > 0 ? Swipe.Up : Swipe.Down);
        }
    }

    public bool HasSwipe
    {
        get { return buffer.Count > 0; }
    }

    public Swipe Peek()
    {
        return buffer.Peek();
    }

    public Swipe Take()
    {
        return buffer.Dequeue();
    }

    /// <summary>
    /// Drops the buffered swipes; a press still held gives no more.
    /// </summary>
    public void Clean()
    {
        buffer.Clear();
        swiped = true;
    }
}
