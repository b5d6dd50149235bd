/*
 * Models one ground segment of the track as ordered guide Transforms, with alternative routes in
 * trackNodes and the active route in trackNode. SetTrackNode picks a route by 1-based ID and
 * precomputes roadBreakPoint flags. MoveDirection then scans the active route for the segment
 * containing a position and fills a TrackInfo through SetTrackInfo, which may re-derive the
 * player's lane via ResetTrackID. Awake applies the inspector route and ResetRoad restores it.
 * SetOldFlag starts a once-a-second poll that hides the ground after the player moves away.
 * Context-menu methods build routes in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ground : MonoBehaviour {
    public float moveSpeed;
    /// <summary>
    /// Per-speed-level values; Speed indexes this with GroundManager.speedID and falls back to
    /// moveSpeed.
    /// </summary>
    public float[] speeds;
    public bool isOld = false;
    public bool isInScene = false;
    public GameObject[] needResetObjects;
    /// <summary>
    /// Node index the character was last matched to; SetTrackInfo compares against it to detect a
    /// node change, and ResetRoad and OnReverse move it to the route's first or last node.
    /// </summary>
    private int startNodeId = 0;
    /// <summary>
    /// Active route; it references the same array as a trackNodes entry, so in-place edits such as
    /// ReverseTrackNode change the stored route too.
    /// </summary>
    public Transform[] trackNode;
    public GroundTrackNode[] trackNodes;
    /// <summary>
    /// Width passed to every IsPointInQuad test and used for the gizmo cross lines in DrawSpline.
    /// </summary>
    public static float RoadWidth = 5f;
    public int roadID = 1;
    /// <summary>
    /// Copy of the inspector roadID taken in Awake, so ResetRoad can return to it.
    /// </summary>
    private int defaultRoadID = 1;
    public Ground preGround;
    public Ground nextGround;
    /// <summary>
    /// One flag per node of the active route; entry i is true when nodes i, i+1 and i+2 form a
    /// nearly level sharp turn, and the last two entries stay false.
    /// </summary>
    private bool[] roadBreakPoint;
    /// <summary>
    /// Awake sets this to -1, which never matches a valid positive route ID, so the first
    /// SetTrackNode call always applies.
    /// </summary>
    private int curRoadID;
    private Obstacles obstacles;
    [HideInInspector]
    public Collider boxCollider;
    private Mesh mesh;
    private Vector3[] vertices;
    public static int serchNum;
    private ISRSpline spline;

    #region 配置点相关
    /// <summary>
    /// Returns null only when no route array exists; an empty array would throw.
    /// </summary>
    public Transform StartPoint {
        get {
            if (trackNode == null)
                return null;
            return trackNode[0];
        }
        set {
            trackNode[0] = value;
        }
    }

    public Transform EndPoint {
        get {
            return trackNode[trackNode.Length - 1];
        }
        set {
            trackNode[trackNode.Length - 1] = value;
        }
    }
    #region Unity Edit
    /// <summary>
    /// Rebuilds trackNodes from children Lines/Line1..LineN, where N is Lines.childCount, and each
    /// line's Point1..PointM. Lookup is by number, so children Line1 and Line3 give childCount 2
    /// and only Line1 is read; a missing PointK leaves a null entry.
    /// </summary>
    [ContextMenu("InitRoadLine")]
    public void InitRoadLine() {
        Transform lines = transform.FindChild("Lines");
        if (lines == null) {
            Debug.LogError("请将路线点发于 ”Lines“ 下！！");
            return;
        }

        List<Transform[]> nodes = new List<Transform[]>();
        for (int i = 1; i <= lines.childCount; i++) {
            Transform child = lines.FindChild("Line" + i);
            if (child != null) {
                Transform[] linePoints = new Transform[child.childCount];
                for (int n = 1; n <= child.childCount; n++) {
                    linePoints[n - 1] = child.FindChild("Point" + n);
                }
                nodes.Add(linePoints);
            }
        }
        trackNodes = new GroundTrackNode[nodes.Count];
        for (int i = 0; i < trackNodes.Length; i++) {
            trackNodes[i] = new GroundTrackNode();
            trackNodes[i].nodes = new Transform[nodes[i].Length];
            nodes[i].CopyTo(trackNodes[i].nodes, 0);
        }

        //自动分配到默认路线
        nodes = null;
        // The first route found becomes active; with no lines, trackNode is left unchanged.
        if (trackNodes.Length > 0) {
            trackNode = trackNodes[0].nodes;
        }
    }

    /// <summary>
    /// Reverses the route selected by roadID in place and turns each node 180 degrees about its own
    /// up axis; for 5 nodes, 2 swaps run (0 with 4, 1 with 3) and node 2 stays.
    /// </summary>
    [ContextMenu("翻转引导点")]
    public void ReverseTrackNode() {
        trackNode = trackNodes[roadID - 1].nodes;
        if (trackNode != null && trackNode.Length > 0) {
            int length = trackNode.Length / 2;
            for (int i = 0; i < length; i++) {
                Transform tempTrans = trackNode[i];
                trackNode[i] = trackNode[trackNode.Length - i - 1];
                trackNode[trackNode.Length - i - 1] = tempTrans;
            }
            for (int i = 0; i < trackNode.Length; i++) {
                // Multiplying on the left applies the turn in world space about the node's current
                // up vector, so up is kept while forward and right flip.
                trackNode[i].rotation = Quaternion.AngleAxis(180, trackNode[i].up) * trackNode[i].rotation;
            }
        }
    }

    /// <summary>
    /// Same 180-degree turn as ReverseTrackNode, but node order is kept.
    /// </summary>
    [ContextMenu("旋转引导点")]
    public void RotTrackNode() {
        trackNode = trackNodes[roadID - 1].nodes;
        if (trackNode != null && trackNode.Length > 0) {
            for (int i = 0; i < trackNode.Length; i++) {
                trackNode[i].rotation = Quaternion.AngleAxis(180, trackNode[i].up) * trackNode[i].rotation;
            }
        }
    }

    [ContextMenu("CreateSplineNode")]
    public void CreateSplineNode() {
        SplineController controller = GetComponent<SplineController>();
        controller.Setup(false, false);

        Transform splinePoints = transform.FindChild("SplinePoints");
        if (splinePoints == null) {
            GameObject splinePointsObj = new GameObject();
            splinePointsObj.transform.parent = transform;
            splinePointsObj.transform.localPosition = Vector3.zero;
            splinePointsObj.transform.localRotation = Quaternion.identity;
            splinePointsObj.name = "SplinePoints";
            splinePoints = splinePointsObj.transform;
        }

        // DestroyImmediate removes each child at once so childCount drops and the loop ends; a
        // deferred Destroy would leave the count unchanged inside this loop.
        while (splinePoints.childCount > 0) {
            DestroyImmediate(splinePoints.GetChild(0).gameObject);
        }

        // One point per whole unit of Duration, truncated: a Duration of 7.9 gives 7 points.
        int length = (int)controller.Duration;
        // Only the active route array is replaced; trackNodes keeps its existing routes.
        trackNode = new Transform[length];

        for (int i = 0; i < length; i++) {
            // Spreads points over 0..1. For example, length 5 gives 0, .25, .5, .75, 1. A length
            // of 1 gives the one point at 0.
            float time = length > 1 ? i * 1.0f / (length - 1) : 0;
            Vector3 pos = controller.getPointAtTime(time * controller.Duration);
            Quaternion rot = controller.GetQuaternionAtTime(time * controller.Duration);
            GameObject go = new GameObject();
            go.transform.position = pos;
            go.transform.rotation = rot;
            go.transform.parent = splinePoints;
            go.name = "point" + (i + 1).ToString();

            trackNode[i] = go.transform;
        }
    }
    #endregion
    #endregion

    void Awake() {
        obstacles = GetComponent<Obstacles>();
        curRoadID = -1;
        defaultRoadID = roadID;
        SetTrackNode(roadID);

        // On device models starting with iPhone7, materials using Shader Forge/Walls switch to
        // Unlit/Texture, keeping the texture from _node_6 as _MainTex.
        if (SystemInfo.deviceModel.StartsWith("iPhone7")) {
            Renderer[] rs = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rs.Length; i++) {
                // Renderer.materials returns this renderer's own material instances, so editing
                // the elements changes what it draws without assigning the array back.
                Material[] mats = rs[i].materials;
                for (int j = 0; j < mats.Length; j++) {
                    if (mats[j].shader.name == "Shader Forge/Walls") {
                        Texture tex = mats[j].GetTexture("_node_6");
                        mats[j].shader = Shader.Find("Unlit/Texture");
                        mats[j].SetTexture("_MainTex", tex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 重置管卡
    /// </summary>
    public void ResetRoad() {
        // Restores the default route and places startNodeId at the route's first node, or at its
        // last node when GroundManager.isReverse is set, then sends Reset to each non-null
        // needResetObjects entry.
        isInScene = true;
        roadID = defaultRoadID;
        // When the default route is already current, SetTrackNode returns early and the existing
        // break-point flags are kept.
        SetTrackNode(defaultRoadID);
        startNodeId = GroundManager.Instance.isReverse ? trackNode.Length - 1 : 0;
        if (needResetObjects != null && needResetObjects.Length > 0) {
            for (int i = 0; i < needResetObjects.Length; i++) {
                // SendMessage without options requires a receiver, so an entry lacking a Reset
                // method logs an error.
                if (needResetObjects[i] != null)
                    needResetObjects[i].SendMessage("Reset");
            }
        }
    }

    public void OnReverse() {
        startNodeId = GroundManager.Instance.isReverse ? trackNode.Length - 1 : 0;
    }

    #region 读写路径相关
    /// <summary>
    /// Example: with 3 speeds, speedID 2 returns speeds[2] and speedID 3 returns moveSpeed.
    /// </summary>
    public float Speed {
        get {
            if (speeds != null && GroundManager.Instance.speedID < speeds.Length)
                return speeds[GroundManager.Instance.speedID];
            return moveSpeed;
        }
    }
    /// <summary>
    /// 设置当前路线类型
    /// </summary>
    /// <param name="roadID"></param>
    public void SetTrackNode(int roadID) {
        // Valid IDs run from 1 to trackNodes.Length, so with 3 routes roadID 3 selects
        // trackNodes[2]; repeating the current ID returns without recomputing.
        if (trackNodes != null && trackNodes.Length >= roadID && roadID > 0) {
            if (curRoadID == roadID) return;
            curRoadID = roadID;
            trackNode = trackNodes[roadID - 1].nodes;
            // Flags come from node triples, so for 5 nodes entries 0 to 2 are set and entries 3
            // and 4 stay false.
            roadBreakPoint = new bool[trackNode.Length];
            for (int i = 0; i < roadBreakPoint.Length - 2; i++) {
                roadBreakPoint[i] = IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position);
            }
        } else {
            // A fresh two-slot array holds nulls, so both ends are always looked up as children
            // Point_A and Point_B; curRoadID and roadBreakPoint stay as they were, and the error
            // is logged even when both points are found.
            trackNode = new Transform[2];
            if (StartPoint == null)
                StartPoint = transform.FindChild("Point_A");
            if (EndPoint == null)
                EndPoint = transform.FindChild("Point_B");
            Debug.LogError("路径点配置错误或路径ID无效！ RoadID:" + roadID);
        }
    }

    /// <summary>
    /// True when neither leg rises by 1 or more (drops of any size pass) and the direction turns
    /// more than 85 degrees; A (0,0,0), B (0,0,10), C (10,0,10) rises 0 and 0 and turns 90 degrees,
    /// so true.
    /// </summary>
    private bool IsBreakPoint(Vector3 A, Vector3 B, Vector3 C) {
        if (B.y - A.y < 1 && C.y - B.y < 1 && Vector3.Angle(B - A, C - B) > 85)
            return true;
        return false;
    }

    /// <summary>
    /// 标记该管卡已脱离
    /// </summary>
    /// <param name="isOld"></param>
    public void SetOldFlag(bool isOld) {
        // The guard checks the current flag, not the argument, so calls made while already old
        // start no second poll; the poll first runs after 1 second, then every second.
        if (!this.isOld) {
            this.isOld = isOld;

            if (obstacles != null)
                obstacles.StopObstacleCheckShow();

            InvokeRepeating("CheckOutScene", 1f, 1f);
        }
    }

    void CheckOutScene() {
        // Works on squared distances: going forward, the ground hides once the player is more than
        // 10 units (100 squared) from EndPoint; in reverse, the squared distance to StartPoint is
        // compared directly with GroundManager.AddNextMapDistance.
        if ((GroundManager.Instance.isReverse && Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - StartPoint.position) > GroundManager.AddNextMapDistance)
            || (!GroundManager.Instance.isReverse && Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - EndPoint.position) > 100f)) {
            CancelInvoke("CheckOutScene");
            HideGround();
        }
    }

    void HideGround() {
        if (nextGround != null) {
            nextGround.preGround = null;
            nextGround = null;
        }

        //保留地型：第一个地形的静态部分
        if (gameObject == GroundManager.Instance.FirstGround.gameObject) {
            // Only the ground GroundManager reports as FirstGround is destroyed; any other stays
            // alive with isInScene false, which ResetRoad sets back to true.
            Destroy(gameObject);
        } else {
            isInScene = false;
            if (obstacles != null)
                obstacles.OnDisableObstacle();
        }
        // Clearing isOld lets a later SetOldFlag call start the poll again.
        isOld = false;
    }

    #endregion

    #region 脚本使用
    /// <summary>
    /// 动态创建引导点
    /// </summary>
    public int SplineStep = 50;

    //移动方向
    public bool MoveDirection(Vector3 pos, ref TrackInfo trackInfo, CharacterControl characterCtrl) {
        // Returns true for the first segment of the active route whose quad contains pos, and
        // false when none does. The forward scan starts at node 0 and the reversed scan runs from
        // the last node down to 1; the index passed on is the segment's start node in that
        // direction.
        int i;
        if (characterCtrl.character.isReverse) {
            // End segments try the two-node quad; if that fails at the last node, the else branch
            // still tries the three-node quad over i, i-1 and i-2.
            for (i = trackNode.Length - 1; i > 0; i--) {
                //计算到单个管卡中来验证
                if ((i == 1 && GroundUtil.IsPointInQuad(pos, trackNode[1], trackNode[0], RoadWidth))
                    || (i == trackNode.Length - 1 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i - 1], RoadWidth))) {
                    SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                    return true;
                } else if (i > 1) {
                    if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i - 1].position, trackNode[i - 2].position, RoadWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }
                }
            }
        } else {
            // If the two-node test fails at node 0, the branches below still run when a third node
            // exists; at the second-to-last node nothing else is tried.
            for (i = 0; i < trackNode.Length - 1; i++) {
                //计算到单个管卡中来验证
                if ((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], RoadWidth))
                    || (i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], RoadWidth))) {
                    SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                    return true;
                } else if (i < trackNode.Length - 2) {
                    // Where nodes i and i+1 are both sharp level turns, only the two-node quad is
                    // used so the test does not span the corner; elsewhere the three-node quad
                    // covers i to i+2.
                    if (roadBreakPoint[i] && roadBreakPoint[i + 1]) {
                        if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], RoadWidth)) {
                            SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                            return true;
                        }
                    } else if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, RoadWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// isRunBack takes precedence over isReverse: it always runs from node id to id+1, while
    /// reversed running goes from id to id-1.
    /// </summary>
    private void SetTrackInfo(int id, Vector3 pos, ref TrackInfo trackInfo, CharacterControl characterCtrl) {
        if (characterCtrl.character.isRunBack) {
            trackInfo.direct = trackNode[id + 1].position - trackNode[id].position;
            trackInfo.start = trackNode[id].position;
            trackInfo.end = trackNode[id + 1].position;
        } else {
            if (characterCtrl.character.isReverse) {
                trackInfo.direct = trackNode[id - 1].position - trackNode[id].position;
                trackInfo.start = trackNode[id].position;
                trackInfo.end = trackNode[id - 1].position;
            } else {
                trackInfo.direct = trackNode[id + 1].position - trackNode[id].position;
                trackInfo.start = trackNode[id].position;
                trackInfo.end = trackNode[id + 1].position;
            }
        }
        // The sign follows isReverse, so for the same node both directions give the same normal:
        // right (1,0,0) with direct (0,0,1) crosses to (0,-1,0), and times -1 gives (0,1,0);
        // reversed, direct (0,0,-1) crosses to (0,1,0), times 1.
        trackInfo.normal = (characterCtrl.character.isReverse ? 1 : -1) * Vector3.Cross(trackNode[id].right, trackInfo.direct).normalized;

        // Only while the character changes ground: on reaching a different node, the lane is
        // recomputed if the node being left is a break point, then startNodeId follows.
        if (characterCtrl.changeCurGround) {
            if (startNodeId != id) {
                if (roadBreakPoint[startNodeId]) {
                    ResetTrackID(pos, trackInfo);
                }
                startNodeId = id;
            }
        }
    }

    /// <summary>
    /// Signed horizontal distance of pos from the segment line, |dir| times the sine of its angle
    /// to the flattened direction; right is positive, since dir (1,0,0) against direct (0,0,1)
    /// gives Cross y of -1, so side is 1.
    /// </summary>
    private void ResetTrackID(Vector3 pos, TrackInfo trackInfo) {
        Vector3 dir = pos - trackInfo.start;
        Vector3 flatDirect = new Vector3(trackInfo.direct.x, 0, trackInfo.direct.z);
        dir.y = 0;
        float side = Vector3.Cross(dir, trackInfo.direct).y > 0 ? -1 : 1;
        float dis = dir.magnitude * Mathf.Sin(Vector3.Angle(dir, flatDirect) * Mathf.PI / 180) * side;
        // Divides by half the road width and truncates toward zero: with roadWidth 6, a distance
        // of 4 gives 1 and -2 gives 0, and larger results are clamped to -1..1.
        int trackId = (int)(dis / (PlayerControl.Instance.roadWidth * 0.5f));
        PlayerControl.Instance.character.trackId = Mathf.Clamp(trackId, -1, 1);
        Debug.Log("ResetTrackID:" + PlayerControl.Instance.character.trackId);
    }

    /// <summary>
    /// Draws every route, not only the active one, on each editor gizmo pass.
    /// </summary>
    void OnDrawGizmos() {
        if (trackNodes != null) {
            for (int i = 0; i < trackNodes.Length; i++) {
                DrawTrackNode(trackNodes[i].nodes, i + 1);
            }
        }
    }

    /// <summary>
    /// Samples a Catmull-Rom spline through points at SplineStep + 1 even distances (51 for the
    /// default 50), drawing the curve and a cross line RoadWidth to each side; positions are
    /// treated as local and converted with TransformPoint.
    /// </summary>
    private void DrawSpline(Transform[] points) {
        ISRSpline riverSpline = SRSplineFactory.Instance.GetInstance(SRSplineType.CatmullRom);
        riverSpline.UpdatePoints(points);
        Vector3 newPosition, position;
        Quaternion newQuaternion;
        float totalLength = riverSpline.TotalLength();
        position = points[0].localPosition;
        for (int i = 0; i <= SplineStep; i++) {
            riverSpline.GetPointAtDistance(totalLength * i / SplineStep, out newPosition, out newQuaternion);
            Debug.DrawLine(transform.TransformPoint(position), transform.TransformPoint(newPosition), Color.red);
            Debug.DrawLine(transform.TransformPoint(newPosition - newQuaternion * Vector3.right * RoadWidth),
                transform.TransformPoint(newPosition + newQuaternion * Vector3.right * RoadWidth), Color.red);
            position = newPosition;
        }
    }

    /// <summary>
    /// Marks the start with a magenta quad and the end with a cyan one, then draws each segment's
    /// line, a 4-unit yellow up line at its first node, and a quad.
    /// </summary>
    private void DrawTrackNode(Transform[] trackNode, int trackId) {
        Transform[] points = trackNode;
        if (points.Length < 2) {
            Debug.LogWarning(gameObject.name + "路径" + trackId + " 路径点未设置！");
            return;
        }
        // Integer division: red is 0 for every route except the last, where trackId equals
        // trackNodes.Length and red is 1.
        Color color = new Color(trackId / trackNodes.Length, 0.5f, 0.5f);
        if (points[0] != null) {
            GroundUtil.DrawQuad(points[0].position, points[0].rotation, 10, Color.magenta);
        }
        if (points[points.Length - 1] != null) {
            GroundUtil.DrawQuad(points[points.Length - 1].position, points[points.Length - 1].rotation, 10, Color.cyan);
        }
        for (int i = 0; i < points.Length - 1; i++) {
            Transform point1 = trackNode[i];
            Transform point2 = trackNode[i + 1];
            if (point1 != null && point2 != null) {
                Debug.DrawLine(point1.position, point2.position, color);
                Vector3 normal = point1.up;
                Debug.DrawLine(point1.position, point1.position + normal * 4, Color.yellow);
                GroundUtil.DrawQuad(point1, point2, 5, Color.magenta);
            }
        }
    }
    #endregion
}
