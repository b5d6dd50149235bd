using UnityEngine;

/// <summary>
/// The camera behind the player, placed by a CameraAttribute preset: distance behind, height
/// above, the look-at point, field of view and far clip.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Transform target;
    /// <summary>
    /// Presets chosen by id (SetCameraAttribute) or by camera state (SetCameraState).
    /// </summary>
    public CameraAttribute[] cameraAttributes;
    public CameraAttribute attribute = new CameraAttribute(10f, 3f, 0f);
    public int sceneID;
    public int cameraState;

    private bool isMissionComplete = false;
    private bool isFixLookAt = false;
    private Camera cam;

    void Awake()
    {
        Instance = this;
        cam = GetComponent<Camera>();
    }

    void LateUpdate()
    {
        if (target == null)
        {
            if (PlayerControl.Instance == null)
                return;
            target = PlayerControl.Instance.transform;
        }
        if (!isFixLookAt)
        {
            // After the mission the camera swings round in front of the player.
            Vector3 back = isMissionComplete ? target.forward : -target.forward;
            back = Quaternion.AngleAxis(attribute.spinAngle, target.up) * back;
            transform.position = target.position + back * attribute.distance + target.up * attribute.height;
        }
        transform.LookAt(target.position + target.up * attribute.lookAtHeight + target.forward * attribute.lookAtDistance, target.up);
    }

    /// <summary>
    /// The scene's camera state: the preset of that number, when there is one.
    /// </summary>
    public void SetCameraState(int sceneID, int state)
    {
        this.sceneID = sceneID;
        cameraState = state;
        SetCameraAttribute(state);
    }

    public void SetCameraAttribute(int attriID)
    {
        if (cameraAttributes == null || attriID < 0 || attriID >= cameraAttributes.Length)
            return;
        attribute = new CameraAttribute(cameraAttributes[attriID]);
        if (cam != null)
        {
            cam.fieldOfView = attribute.fov;
            cam.farClipPlane = attribute.farclip;
        }
    }

    public void OnMissionComplete()
    {
        isMissionComplete = true;
    }

    /// <summary>
    /// Stops following and keeps looking at the player from where the camera is.
    /// </summary>
    public void FixLookAt()
    {
        isFixLookAt = true;
    }
}
