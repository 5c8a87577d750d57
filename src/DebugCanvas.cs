/*
 * Debug menu handlers that show or hide parts of the scene for inspection. Some toggles flip a
 * referenced GameObject's active state. The others find renderers at runtime, disable them on the
 * first call and cache them in a field, then re-enable the cached set and clear the field on the
 * next call, so a null field means "currently shown". The game canvas follows the same pattern,
 * and DrawMenuToggleUI hides it for five seconds. Update rewrites the quality label every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.UI;

using Vectrosity;

// DebugCanvas
public class DebugCanvas : MonoBehaviour {

	public  GameObject m_DebugDrawPanel;
	public GameObject m_bg;
	public GameObject m_buildpanel;
	public Text m_qualityText;
	public GameObject m_bgAsteroids;
	public GameObject m_bgSpace;

	protected Canvas m_gameCanvas;
	protected MeshRenderer[] m_meshes;
	protected Renderer[] m_structures;
	protected Renderer[] m_enemies;
	protected Renderer[] m_asteroids;
	protected VectorObject3D[] m_vectrosity;



	void Awake() {

	}


	void Start() {
		// The draw panel starts hidden, and ToggleDrawMenuBtnPressed flips it by its own
		// activeSelf flag.
		m_DebugDrawPanel.SetActive(false);
	}


	void Update() {
		if (m_qualityText) 
		{
			m_qualityText.text = "Quality Level: " + PlatformManager.GfxSettingsGetQualityLevel(); 
		}
	}


	public void ToggleBuildPanelBtnPressed() {
		if (m_buildpanel) {
			// This reads activeInHierarchy, so a panel under an inactive parent counts as off and
			// gets activated even if it stays invisible.
			m_buildpanel.SetActive(!m_buildpanel.activeInHierarchy);
		}
	}

	public void ToggleDrawMenuBtnPressed() {
		m_DebugDrawPanel.SetActive(!m_DebugDrawPanel.activeSelf);
	}

	public void DrawMenuToggleUI() {
		ToggleUI();
		// Hides the canvas now, and Invoke calls ToggleUI again after 5 seconds to show it. A
		// second press inside that window flips the state again immediately, and each pending
		// Invoke flips it once more.
		Invoke("ToggleUI", 5.0f);
	}

	public void DrawMenuToggleBackground() {
		if (m_bg) {
			m_bg.SetActive(!m_bg.activeInHierarchy);
		}
	}

	public void DrawMenuToggleBGAsteroids() {
		if (m_bgAsteroids) {
			m_bgAsteroids.SetActive(!m_bgAsteroids.activeInHierarchy);
		}
	}

	public void DrawMenuToggleBGSpace() {
		if (m_bgSpace) {
			m_bgSpace.SetActive(!m_bgSpace.activeInHierarchy);
		}
	}

	public void DrawMenuToggleMeshes() {
		if (m_meshes==null) {
			// Renderers are gathered only at the moment of hiding. Any created later are not in
			// the array, and showing restores only this snapshot; the null checks skip renderers
			// destroyed in between.
			m_meshes = FindObjectsOfType<MeshRenderer>();
			foreach (MeshRenderer meshRenderer in m_meshes) {
				if(meshRenderer!=null) {
					meshRenderer.enabled = false;
				}
			}
		}
		else {
			foreach (MeshRenderer meshRenderer in m_meshes) {
				if(meshRenderer!=null) {
					meshRenderer.enabled = true;
				}
			}
			// Clearing the cache marks the meshes as shown, so the next call searches the scene
			// again.
			m_meshes = null;
		}
	}

	public void DrawMenuToggleStructures() {
		if (m_structures==null) {
			// find all the mesh
			List<Renderer> renderers = new List<Renderer>();
			StructureController[] structures = FindObjectsOfType<StructureController>();
			foreach (StructureController structure in structures) {
				if(structure!=null) {
					// GetComponentsInChildren also returns the renderer on the structure's own
					// object. A renderer under nested structures can be listed twice, and enabling
					// it twice does no harm.
					Renderer[] childRenderers = structure.GetComponentsInChildren<Renderer>();
					renderers.AddRange( childRenderers );
				}
			}
			m_structures = renderers.ToArray();
			// disable all the mesh
			foreach (Renderer renderer in m_structures) {
				if(renderer!=null) {
					renderer.enabled = false;
				}
			}
		}
		else {
			foreach (Renderer renderer in m_structures) {
				if(renderer!=null) {
					renderer.enabled = true;
				}
			}
			m_structures = null;
		}
	}
	
	public void DrawMenuToggleEnemies() {
		if (m_enemies==null) {
			// find all the mesh
			List<Renderer> renderers = new List<Renderer>();
			EnemyController[] enemies = FindObjectsOfType<EnemyController>();
			foreach (EnemyController enemy in enemies) {
				if(enemy!=null) {
					Renderer[] childRenderers = enemy.GetComponentsInChildren<Renderer>();
					renderers.AddRange( childRenderers );
				}
			}
			m_enemies = renderers.ToArray();
			// disable all the mesh
			foreach (Renderer renderer in m_enemies) {
				if(renderer!=null) {
					renderer.enabled = false;
				}
			}
		}
		else {
			foreach (Renderer renderer in m_enemies) {
				if(renderer!=null) {
					renderer.enabled = true;
				}
			}
			m_enemies = null;
		}
	}
	
	public void DrawMenuToggleVectrosity() {
		if (m_vectrosity==null) {
			// find all the mesh
			m_vectrosity = FindObjectsOfType<VectorObject3D>();
			foreach (VectorObject3D vectorObject in m_vectrosity) {
				if(vectorObject!=null) {
					// Both the MeshRenderer and the VectorObject3D component are switched off,
					// which requires each vector object to carry a MeshRenderer.
					vectorObject.GetComponent<MeshRenderer>().enabled = false;
					vectorObject.enabled = false;
				}
			}
		}
		else {
			foreach (VectorObject3D vectorObject in m_vectrosity) {
				if(vectorObject!=null) {
					vectorObject.GetComponent<MeshRenderer>().enabled = true;
					vectorObject.enabled = true;
				}
			}
			m_vectrosity = null;
		}
	}
	
	public void DrawMenuToggleAsteroids() {
		if (m_asteroids==null) {
			// find all the mesh
			List<Renderer> renderers = new List<Renderer>();
			CrystalStore[] asteroids = FindObjectsOfType<CrystalStore>();
			foreach (CrystalStore asteroid in asteroids) {
				if(asteroid!=null) {
					Renderer[] childRenderers = asteroid.GetComponentsInChildren<Renderer>();
					renderers.AddRange( childRenderers );
				}
			}
			m_asteroids = renderers.ToArray();
			// disable all the mesh
			foreach (Renderer renderer in m_asteroids) {
				if(renderer!=null) {
					renderer.enabled = false;
				}
			}
		}
		else {
			foreach (Renderer renderer in m_asteroids) {
				if(renderer!=null) {
					renderer.enabled = true;
				}
			}
			m_asteroids = null;
		}
	}

	// Toggle game UI
	protected void ToggleUI() {
		// A non-null field means this method hid the canvas, so it is re-enabled and the reference
		// dropped.
		if (m_gameCanvas!=null) {
			m_gameCanvas.enabled = true;
			m_gameCanvas = null;
		}
		else {
			// The canvas is looked up by name on each hide, so an object named GameUICanvas with a
			// Canvas component must exist then.
			GameObject gameUI = GameObject.Find("GameUICanvas");
			m_gameCanvas = gameUI.GetComponent<Canvas>();
			m_gameCanvas.enabled = false;
		}
	}


}
