/// <summary>
/// Holds one spawn entry: enemy type, a position value, how many to spawn, a spawn time and a pause
/// flag, each set by the constructor.
/// </summary>
public class EnemyWave
{
	public EnemyType	m_Type;
	public int			m_Position;
	public int			m_Quantity		= 1;
	public float		m_SpawnTime;

	public bool			m_bPauseAfterWaveSpawned;

	public EnemyWave( EnemyType type, int pos, int quantity, float spawnTime, bool pauseAfterWaveSpawned )
	{
		m_Type					= type;
		m_Position				= pos;
		m_Quantity				= quantity;
		m_SpawnTime				= spawnTime;
		m_bPauseAfterWaveSpawned= pauseAfterWaveSpawned;
	}
}
