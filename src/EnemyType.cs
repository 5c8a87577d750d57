/// <summary>
/// NONE is 0 and means "all enemies" in objectives. Enemy prefab i is type i + 1, and the
/// per-type tables hold seven entries.
/// </summary>
public enum EnemyType
{
    NONE,
    Fighter,
    Frigate,
    Destroyer,
    StealthFighter,
    BattleShip,
    MotherShip
}
