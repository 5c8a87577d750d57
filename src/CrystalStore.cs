/*
 * Holds a mineable crystal amount for an asteroid, sized from its scale and shown through a
 * resource bar and a crystal model picked by initial amount. RemoveCrystal is the mining entry
 * point: it returns how much was actually taken and switches the asteroid to a highlighted look
 * that Update drops after two frames without mining. When the store empties, it swaps in the
 * broken and glow objects and notifies the quest and asteroid managers. Update also shrinks the
 * selected crystal model as the store drains.
 */
using UnityEngine;

public class CrystalStore : MonoBehaviour
{
	public float m_Crystal;

	public bool m_SetCrystalToObjectSize = true;
	public bool m_ScaleObjectWithCrystalDepletion = true;
	public bool m_SpawnSpaceGemOnDepletion = true;
	
	public GameObject[] m_CrystalObject;
	public GameObject m_AsteroidObject;
	public GameObject m_AsteroidBrokenObject;
	public GameObject m_GemGlowObject;
	
	protected float m_InitialCrystal;
	protected UIBar m_UIBar;
	protected Renderer m_Renderer;
	
	protected int m_SelectedCrystalObject = -1;
	protected int m_MiningActiveFrameCount;
	protected bool m_MiningActive;
	
	
	private void Awake()
	{
		// Keeps the inspector amount as the reference for ratios. InitCrystal overwrites both
		// values when size-based setup is used.
		m_InitialCrystal = m_Crystal;
		m_Renderer = m_AsteroidObject.GetComponent<Renderer>();
		m_UIBar = gameObject.AddComponent<UIBar>();
		if (m_UIBar)
		{
			m_UIBar.SetBarType(UIBar.Type.Resource);
			m_UIBar.SetAnchorObject(transform);
		}
	}
	
	
	private void Start () 
	{
		if (m_SetCrystalToObjectSize)
		{
			InitCrystal();
		}
		UpdateSelectedCrystalObject();
		m_AsteroidBrokenObject.SetActive(false);
		m_GemGlowObject.SetActive(false);
	}

	private void Update () 
	{
		UpdateScale();
		if (m_MiningActiveFrameCount > 0)
		{
			m_MiningActiveFrameCount--;
			if (m_MiningActiveFrameCount <= 0)
			{
				SetAsteroidInactive();
			}
		}
	}
	
	public void SetAsteroidSize(float size)
	{
		transform.localScale = new Vector3(size, size, size);
		InitCrystal();
		UpdateSelectedCrystalObject();
	}

	public void SetCrystalCoef(float coef)
	{
		m_Crystal = m_InitialCrystal * coef;
		UpdateScale();
	}
	
	public float RemoveCrystal(float amount)
	{
		if (m_Crystal > 0f)
		{
			// A take that meets or exceeds the remainder empties the store and returns only what
			// was left.
			if (amount >= m_Crystal)
			{
				if (m_SpawnSpaceGemOnDepletion)
				{
					GameObject pickup = FXManager.SpawnSpaceGemPickup(transform.position);
					if (pickup)
					{
						pickup.GetComponent<Pickup>().SetExternalFXObject(m_GemGlowObject);
					}
				}
				
				float crystal = m_Crystal;
				m_Crystal = 0f;
				
				m_AsteroidBrokenObject.SetActive(true);
				m_GemGlowObject.SetActive(true);
				m_AsteroidObject.SetActive(false);
				if (m_SelectedCrystalObject >= 0)
				{
					m_CrystalObject[m_SelectedCrystalObject].SetActive(false);
				}
				gameObject.tag = "Untagged";
				DailyQuestManager.NotifyAsteroidFullyMined();
				AsteroidManager.AsteroidFullyMined();
				return crystal;
			}
			else
			{
				m_Crystal -= amount;
				if (m_UIBar)
				{
					m_UIBar.SetBarCoef(m_Crystal / m_InitialCrystal);
				}
				SetAsteroidActive();
				return amount;
			}
		}
		return 0f;
	}
	
	
	protected void InitCrystal()
	{
		// Crystal is the volume from the scale before the random stretch, times the multiplier.
		// For example, scale 2,2,2 gives 8 times the multiplier, and the stretch below does not
		// change it.
		m_Crystal = transform.localScale.x * transform.localScale.y * transform.localScale.z * GlobalDefines.CMP_CRYSTAL_STORE_SCALE_MULTI;
		
		// add a bit of randomness
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x * Random.Range(0.85f, 1.15f), scale.y * Random.Range(0.85f, 1.15f), scale.z * Random.Range(0.85f, 1.15f));
		
		m_InitialCrystal = m_Crystal;
	}

	protected void UpdateScale()
	{
		if (m_ScaleObjectWithCrystalDepletion && m_SelectedCrystalObject >= 0 && m_CrystalObject[m_SelectedCrystalObject])
		{
			// Maps the remaining fraction onto 0.5 to 1, so a half-mined store shows the crystal
			// at 0.75 scale and an empty one at 0.5.
			float scale = m_Crystal / m_InitialCrystal * 0.5f + 0.5f;
			m_CrystalObject[m_SelectedCrystalObject].transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	
	protected void UpdateSelectedCrystalObject()
	{
		int numObjects = m_CrystalObject.Length;
		if (numObjects > 0)
		{
			// Splits 0 to 4000 of initial crystal into equal bands, one per model. With 3 models
			// and 2000 crystal, 2000 is not below 1333.3 but is below 2666.7, so index 1 is
			// selected. Amounts of 4000 or more fall through to the last model.
			float bandSize = 4000f / numObjects;
			int selected = -1;
			for (int i = 0; i < numObjects; i++)
			{
				selected = i;
				if (m_InitialCrystal < bandSize * (i + 1))
					break;
			}
			
			if (selected >= 0 && selected != m_SelectedCrystalObject)
			{
				m_SelectedCrystalObject = selected;
				for (int i = 0; i < numObjects; i++)
				{
					m_CrystalObject[i].SetActive(m_SelectedCrystalObject == i);
				}
				UpdateScale();
			}
		}
	}

	private void SetAsteroidActive()
	{
		if (!m_MiningActive)
		{
			m_AsteroidObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0));
			m_Renderer.material.SetColor("_SpecColor", new Color32(255, 192, 64, 255));
			m_Renderer.material.SetColor("_RimColour", new Color32(255, 192, 64, 255));
			m_MiningActive = true;
		}
		// Re-armed on every mining call. Update counts it down and reverts the look once two
		// frames pass without a call.
		m_MiningActiveFrameCount = 2;
	}
	
	private void SetAsteroidInactive()
	{
		if (m_MiningActive)
		{
			m_AsteroidObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 0));
			m_Renderer.material.SetColor("_SpecColor", new Color32(77, 179, 125, 255));
			m_Renderer.material.SetColor("_RimColour", new Color32(114, 152, 59, 255));
			m_MiningActive = false;
		}
	}
}
