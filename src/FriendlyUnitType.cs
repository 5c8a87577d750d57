/// <summary>
/// Friendly unit kinds: Unknown and Fighter, valued 0 and 1 in declaration order.
/// </summary>
public enum FriendlyUnitType
{
    Unknown,
    Fighter
}
