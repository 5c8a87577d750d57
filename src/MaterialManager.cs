using UnityEngine;

/// <summary>
/// Owns the materials of the object's mesh renderers. It keeps each renderer's default material so
/// a temporary set (such as the hologram of a structure being placed) can be swapped in and out,
/// and drives the shader values that the game changes: a colour coefficient, the damage overlay
/// and the construction fill height. Those values are reapplied after every swap.
/// </summary>
public class MaterialManager : MonoBehaviour
{
	protected MeshRenderer[] m_Renderers;
	protected Material[] m_DefaultMaterials;

	protected int m_ColorCoefID;
	protected int m_DamageOverlayID;
	protected int m_HealthFillID;

	protected Color m_ColorCoef = Color.white;
	protected float m_DamageOverlayCoef = 0.0f;
	protected float m_HealthFill = 0.0f;

	void Awake()
	{
		m_ColorCoefID = Shader.PropertyToID("_ColorCoef");
		m_DamageOverlayID = Shader.PropertyToID("_DamageOverlayCoef");
		m_HealthFillID = Shader.PropertyToID("_HealthFill");

		// Inactive models count too, e.g. the revealed model of a cloaked ship.
		m_Renderers = GetComponentsInChildren<MeshRenderer>(true);
		m_DefaultMaterials = new Material[m_Renderers.Length];
		for (int i = 0; i < m_Renderers.Length; i++)
		{
			m_DefaultMaterials[i] = m_Renderers[i].material;
		}
	}

	// Renderer i gets materials[i], and the last entry serves every renderer after it.
	public void SetAllMaterials(Material[] materials)
	{
		if (materials == null || materials.Length == 0)
		{
			return;
		}

		for (int i = 0; i < m_Renderers.Length; i++)
		{
			if (m_Renderers[i])
			{
				m_Renderers[i].material = materials[Mathf.Min(i, materials.Length - 1)];
			}
		}
		ApplyMaterialValues();
	}

	public void SetAllMaterialsToDefault()
	{
		for (int i = 0; i < m_Renderers.Length; i++)
		{
			if (m_Renderers[i])
			{
				m_Renderers[i].material = m_DefaultMaterials[i];
			}
		}
		ApplyMaterialValues();
	}

	// Tint and alpha of the materials; white is unchanged.
	public void SetMaterialColorCoef(Color color)
	{
		m_ColorCoef = color;
		ApplyMaterialValues();
	}

	// 0 shows no damage, 1 the full overlay.
	public void SetMaterialDamageOverlayCoef(float coef)
	{
		m_DamageOverlayCoef = Mathf.Clamp01(coef);
		ApplyMaterialValues();
	}

	// Height in the object's space up to which a structure under construction looks built.
	public void SetMaterialHealthFill(float fill)
	{
		m_HealthFill = fill;
		ApplyMaterialValues();
	}

	protected void ApplyMaterialValues()
	{
		if (m_Renderers == null)
		{
			return;
		}

		foreach (MeshRenderer r in m_Renderers)
		{
			Material mat = r ? r.material : null;
			if (mat)
			{
				mat.SetColor(m_ColorCoefID, m_ColorCoef);
				mat.SetFloat(m_DamageOverlayID, m_DamageOverlayCoef);
				mat.SetFloat(m_HealthFillID, m_HealthFill);
			}
		}
	}
}
