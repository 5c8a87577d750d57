/*
 * Serializable level data: the fixed asteroids, each with a position, scale and optional name,
 * plus the random-spawn settings AsteroidManager copies.
 */
using UnityEngine;

[System.Serializable]
public class AsteroidManagerData
{
    public AsteroidData[] m_Asteroids;
    public float m_TotalCrystalToSpawn;
    public float m_CrystalCoef;
    public float m_AsteroidSizeMax;
    public float m_AsteroidSizeMin;
    public float m_RangeMax;
}

[System.Serializable]
public class AsteroidData
{
    public string m_NameOverride;
    public Vector2 m_Position;
    public Vector3 m_Scale;
}
