/*
 * Chooses which obstacle plan under a road is active, shows it when the player nears the road's
 * start, and returns the road to its pool once the plan's objects are back. SetObstacleID
 * activates one plan a frame after deactivating the others, and Update then calls ShowObstacles.
 * OnDisableObstacle starts PutbackObstacles, whose finishing message arrives at
 * OnPutbackObstaclesObstacleOver. Context menus serialize and renumber the plans.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour {
	
	public int ID = 0;
	public GameObject[] obstacle;
	private bool isShowObstacles = true;
	private ObstacleGroup obstacleGroup;
	private Ground ground;
	private bool isInDisable = false;
	private Transform playerTrans;
	

	
	public void Awake(){
		ground = GetComponent<Ground>();
        if (playerTrans == null) playerTrans = PlayerControl.Instance.transform;
	}
	
	/// <summary>
	/// The id is one-based: SetObstacleID(3) selects obstacle[2], the plan named "3-…" after
	/// InitObstacleGroups. Zero or an out-of-range id deactivates every plan and leaves the road
	/// empty.
	/// </summary>
	public void SetObstacleID(int id){
		ID = id - 1;
		if(ID >= 0 && ID < obstacle.Length && obstacle[ID] != null){
			StartCoroutine("SetActive");
		}else{
			for(int i = 0; i < obstacle.Length ; i ++){
				if(obstacle[i] != null && obstacle[i].activeSelf){
					obstacle[i].SetActiveRecursively(false);
				}
			}
			obstacleGroup = null;
			isInDisable = false;
		}
	}
	
	private IEnumerator SetActive(){
		for(int i = 0; i < obstacle.Length ; i ++){
			if(obstacle[i] != null && obstacle[i].activeSelf && i != ID){
				obstacle[i].SetActiveRecursively(false);
			}
		}
		
		//等待其他对象释放..
		yield return 1;
		// One frame later the chosen plan is activated and the show check in Update is armed.
		obstacle[ID].SetActiveRecursively(true);
		obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();	
		isShowObstacles = false;
		isInDisable = false;
	}
	
	public void Update(){
		if(!isShowObstacles){
			if(obstacleGroup != null && (ground.StartPoint.position - playerTrans.position).sqrMagnitude < ObstacleGroup.ShowDistance * ObstacleGroup.ShowDistance){
				obstacleGroup.ShowObstacles();
				isShowObstacles = true;
			}
		}
	}
	
	public void StopObstacleCheckShow(){
		if(obstacleGroup != null){
			obstacleGroup.StopCheckShow();
		}
	}
	public void OnDisableObstacle(){
		// isInDisable stops a second call from starting another putback. With no chosen plan, the
		// road goes straight back to the pool.
		if(!isInDisable && ID >=0){
			isInDisable = true;
			if(obstacleGroup != null){
				obstacleGroup.PutbackObstacles();
			}else{
				OnPutbackObstaclesObstacleOver();
			}
		}else{
			if(ID < 0)
			OnPutbackObstaclesObstacleOver();
			if(Application.isEditor) Debug.LogWarning("OnDisableObstacle isInDisable : " + isInDisable + "  Obstacle ID:" + ID);
		}
		
	}
	
	public void OnPutbackObstaclesObstacleOver(){
		if(obstacle != null && ID >=0 && ID < obstacle.Length && obstacle[ID] != null){
			obstacle[ID].SetActiveRecursively(false);
		}
		
		
		// The road itself is pooled only after its plan's objects have been returned.
		AssetManager.Instance.AddToRoadPool(gameObject);
	}
	
	public string GetObstacleName(){
		if(ID >= 0 && ID < obstacle.Length && obstacle[ID] != null){
			return (gameObject.name + obstacle[ID].name);
		}else{
			return(gameObject.name);
		}
	}
	
	[ContextMenu("HideObstacles")]
	public void HideObstacles(){
		for(int i=0; i<obstacle.Length; i++){
			if(obstacle[i] != null){
				obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();
				obstacle[i].SetActive(false);
			}
		}
	}
	
	[ContextMenu("RenameObstacle")]
	public void RenameObstacle(){
		string name = "";
		// Prefixes each plan name with its index plus one, unless the name already contains a
		// dash.
		for(int i=0; i<obstacle.Length; i++){
			name = obstacle[i].name; 
			Debug.Log(name);
			if(name.IndexOf("-") < 0){
				obstacle[i].name = (i + 1) + "-" + name;
			}
		}
	}
	
	[ContextMenu("FindObstacles")]
	public void InitObstacleGroups(){
		//子节点 必须在 Obstables下..
		Transform obstaclesRoot = transform.FindChild("Obstacles");
		if(obstaclesRoot == null){
			Debug.LogError("请将所有障碍方案放于 “Obstacles”下！");
			return;
		}
		System.Collections.Generic.List<GameObject> obstableList = new System.Collections.Generic.List<GameObject>();
		for(int i=0; i < obstaclesRoot.childCount; i++){
			obstableList.Add(obstaclesRoot.GetChild(i).gameObject);
		}
		// Each child name must begin with a number and a dash. Names are sorted by that number,
		// then renumbered 1 to n, so each array index plus one matches its prefix.
		obstableList.Sort(new System.Comparison<GameObject>((GameObject left, GameObject right) => {
			int leftID = int.Parse(left.name.Substring(0, left.name.IndexOf("-")));
			int rightID = int.Parse(right.name.Substring(0, right.name.IndexOf("-")));
			if(leftID > rightID){
				return 1;
			}else if(leftID == rightID){
				return 0;
			}else{
				return -1;
			}
		}));
		
		for(int i=0; i<obstableList.Count; i++){
			int id = int.Parse(obstableList[i].name.Substring(0, obstableList[i].name.IndexOf("-")));
			int correctId = i+1;
			if(id != correctId){
				string obstableName = obstableList[i].name.Substring(obstableList[i].name.IndexOf("-")+1);
				obstableList[i].name = correctId + "-" + obstableName;
			}
		}
		
		obstacle = obstableList.ToArray();
	}



}
