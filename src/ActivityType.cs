/// <summary>
/// Saved ACTIVITY_TYPE; no activity is named yet.
/// </summary>
public enum ActivityType
{
}
