/// <summary>
/// Kinds of prop a player can get; a Flyer's event duration sets how long RainbowManger keeps the
/// gold road.
/// </summary>
public enum PropSpawnType
{
    PetItem,
    weaponItem,
    PushBox,
    Flyer,
    petBossFrag
}
