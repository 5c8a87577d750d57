using UnityEngine;

/// <summary>
/// Shows a structure's upgrade level: marker i is shown from level i + 1 on, so level 0 shows none
/// and level 2 the first two.
/// </summary>
public class UIUpgrade : MonoBehaviour
{
	public GameObject[] m_LevelObjects = new GameObject[0];

	void Awake()
	{
		SetToUpgradeLevel(0);
	}

	public void SetToUpgradeLevel(int level)
	{
		for (int i = 0; i < m_LevelObjects.Length; i++)
		{
			if (m_LevelObjects[i])
			{
				m_LevelObjects[i].SetActive(i < level);
			}
		}
	}
}
