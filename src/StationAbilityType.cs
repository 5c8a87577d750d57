/// <summary>
/// Unknown means no ability. Indexes the three-entry STATION_ABILITY_* tables.
/// </summary>
public enum StationAbilityType
{
    Unknown,
    EMP,
    Nova
}
