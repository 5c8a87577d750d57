using UnityEngine;

/// <summary>
/// Status icons shown above a structure: disabled, storage full and low power. Each icon is a
/// child object switched on while its status holds.
/// </summary>
public class StructureStatus : MonoBehaviour
{
	public GameObject m_DisabledObject;
	public GameObject m_FullObject;
	public GameObject m_PowerLowObject;

	void Awake()
	{
		SetDisabled(false);
		SetFull(false);
		SetPowerLow(false);
	}

	public void SetDisabled(bool bDisabled)
	{
		SetIconActive(m_DisabledObject, bDisabled);
	}

	public void SetFull(bool bFull)
	{
		SetIconActive(m_FullObject, bFull);
	}

	public void SetPowerLow(bool bLow)
	{
		SetIconActive(m_PowerLowObject, bLow);
	}

	protected void SetIconActive(GameObject icon, bool bActive)
	{
		// Structures set these every frame, so only a change touches the object.
		if (icon && icon.activeSelf != bActive)
		{
			icon.SetActive(bActive);
		}
	}
}
