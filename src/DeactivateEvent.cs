using UnityEngine;

public class DeactivateEvent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called by name from an animation event; hides this whole object.
	/// </summary>
	public void animationEventDeactivate()
	{
		gameObject.SetActive(false);
	}
}
