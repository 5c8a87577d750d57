/// <summary>
/// Four levels: a repair station gets one drone per level and has four docking bays.
/// UpgradeLevelMax is the count and sizes the per-level price arrays.
/// </summary>
public enum StructureUpgradeLevel
{
    Upgrade0,
    Upgrade1,
    Upgrade2,
    Upgrade3,
    UpgradeLevelMax
}
