using UnityEngine;
using UnityEngine.UI;

// The rows of the structure info panel, one per persistent upgrade of the selected structure.
public class UIStructureInfo : MonoBehaviour
{
	public GameObject[] m_infoBlock;
	public Text[] m_textName;
	public Image[] m_barValue;
	public Image[] m_barValueMax;
}
