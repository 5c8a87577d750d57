/*
 * Holds plain per-sector settings: name, owner ID, crystal counts and seed, enemy wave
 * coefficients and interval, and opponent laser defense positions.
 */
using UnityEngine;

public class SectorData {

	public string name = string.Empty;
	
	public string ownerPlayerID = string.Empty;
	
	public int crystalCurrent = 0;
	
	public int crystalTotal = 0;
	
	public int crystalSeed = 0;

	/// <summary>
	/// Both wave arrays start with seven entries.
	/// </summary>
	public float[] enemyWavesQuantityCoef = new float[] { 0.00f, 1.00f, 0.00f, 0.00f, 0.00f, 0.00f, 0.00f };
	
	public float[] enemyWavesWeightCoef   = new float[] { 0.00f, 1.00f, 1.00f, 1.00f, 1.00f, 1.00f, 1.00f };
	
	public float enemyWavesTime = 20f;

	public Vector2[] opponentLaserDefenses = new Vector2[] { new Vector2( -12f, -12f ) };

}
