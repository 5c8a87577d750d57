/// <summary>
/// Game modes, valued 0 to 3 in declaration order, so Campaign is the default value.
/// </summary>
public enum GameMode
{
    Campaign,
    Endless,
    Protect,
    Online
}
