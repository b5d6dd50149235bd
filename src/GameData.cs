/*
 * Holds one static Transform slot that any code can read or assign.
 */
using UnityEngine;

public class GameData
{
    public static Transform playerTrans;
}
