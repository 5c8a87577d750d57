using UnityEngine;

public class PostEventManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// find all of the objects that are part of start, and call them allowing all components to  propagate

		IPostEvents[] pietems = null;
		
		// Only active objects are returned, so inactive ones never receive PostStart.
		MonoBehaviour[] mblist =
			FindObjectsOfType<MonoBehaviour>();

		foreach (MonoBehaviour tpo in mblist)
		{
			// Each GameObject is handled once, from its first MonoBehaviour.
			if (tpo.GetComponent<MonoBehaviour>() != tpo)
			{
				continue;
			}
			//Gets all class of type MonoBehaviour attached to the GameObject.
			pietems = tpo.GetComponents<IPostEvents>();
			// A GameObject may hold several IPostEvents components; each gets its call.
			foreach (IPostEvents orc in pietems)
			{
				//Checks if the class that implemented the interface is not null.
				if (orc != null)
				{
					//Calls the implemented method.
					orc.PostStart();
				}
			}
		}
	}
}
