using UnityEngine;

/// <summary>
/// Holds the player's role model, pet and ship.
/// </summary>
public class PlayerContainer : MonoBehaviour
{
    public int petId = -1;
    public PlayerModelController playerModelCtrl;
    /// <summary>
    /// The turret on the ship; its object is the ship, hidden until the player rides it.
    /// </summary>
    public BulletEmitter bulletEmitter;
    /// <summary>
    /// The pet models by pet id.
    /// </summary>
    public GameObject[] petPrefabs;

    private GameObject pet;

    void Start()
    {
        petId = GameDataManager.getCurrentPetIndex();
        CreatePet();
    }

    /// <summary>
    /// Puts a model of the saved role (RoleManager) in the old model's place; the player's
    /// AnimatorControl takes up its Animator.
    /// </summary>
    public void UpgradeRoleInGame()
    {
        Transform old = playerModelCtrl.transform;
        GameObject model = RoleManager.instance.getRoleModel(GameDataManager.getCurrentRoleIndex());
        model.transform.parent = old.parent;
        model.transform.localPosition = old.localPosition;
        model.transform.localRotation = old.localRotation;
        old.parent = null;
        Destroy(old.gameObject);
        playerModelCtrl = model.GetComponent<PlayerModelController>();
        PlayerControl.Instance.playerAnimCtrl.Init();
    }

    /// <summary>
    /// Shows the ship under the player and arms its turret at the saved ship level.
    /// </summary>
    public void StartRideAirShip()
    {
        bulletEmitter.gameObject.SetActive(true);
        PlayerControl.Instance.playerAnimCtrl.playRideAirShip();
        bulletEmitter.EnableEmitter(PlayerPrefs.GetInt("ShipLevel", 1));
    }

    /// <summary>
    /// Puts the pet of petId beside the player in place of the old one; -1 is no pet.
    /// </summary>
    public void CreatePet()
    {
        if (pet != null)
            Destroy(pet);
        if (petId < 0)
            return;
        pet = (GameObject)Instantiate(petPrefabs[petId]);
        pet.transform.parent = transform;
        pet.transform.localPosition = petPrefabs[petId].transform.position;
        pet.transform.localRotation = Quaternion.identity;
    }
}
