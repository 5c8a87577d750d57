/*
 * Lists structure kinds, with Unknown as value zero.
 */
using UnityEngine;

public enum StructureType
{
    Unknown,
    SpaceStation,
    PowerNode,
    Miner,
    LaserTurret,
    MissileTurret,
    InterceptorTurret,
    PowerGenerator,
    RepairStation,
    Shipyard,
    Radar,
    RailgunTurret,
    Refinery,
    BeamTurret,
    /// <summary>
    /// Value 14, one past the last real kind.
    /// </summary>
    Max
}
