/*
 * Keeps one GlobalGameManager alive across scene loads; any later copy destroys its own GameObject
 * in Awake.
 */
using UnityEngine;

public class GlobalGameManager : MonoBehaviour
{
    private static GlobalGameManager m_Instance = null;

    void Awake()
    {
        if (m_Instance != null)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        m_Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
