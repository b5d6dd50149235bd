/// <summary>
/// Saved GAME_MODE; only the staff activity is named.
/// </summary>
public enum GameModel
{
    CompanyStaff = 1
}
