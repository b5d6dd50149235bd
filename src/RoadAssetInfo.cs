/*
 * Holds one integer array, spawnObstacleNum, set in the Inspector.
 */
using UnityEngine;

public class RoadAssetInfo : MonoBehaviour 
{
	
	public int[] spawnObstacleNum;
	
}
