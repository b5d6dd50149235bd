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

    public void UpgradeRoleInGame()
    {
        throw new System.NotImplementedException();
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

    public void CreatePet()
    {
        throw new System.NotImplementedException();
    }
}
