using UnityEngine;

/// <summary>
/// Holds the player's role model, pet and ship.
/// </summary>
public class PlayerContainer : MonoBehaviour
{
    public int petId = -1;
    public PlayerModelController playerModelCtrl;

    public void UpgradeRoleInGame()
    {
        throw new System.NotImplementedException();
    }

    public void StartRideAirShip()
    {
        throw new System.NotImplementedException();
    }

    public void CreatePet()
    {
        throw new System.NotImplementedException();
    }
}
