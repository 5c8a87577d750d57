using UnityEngine;

public class PostEventManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// find all of the objects that are part of start, and call them allowing all components to  propagate

		IPostEvents[] postEventItems = null;
		
		// Only active objects are returned, so inactive ones never receive PostStart.
		MonoBehaviour[] behaviours =
			FindObjectsOfType<MonoBehaviour>();

		foreach (MonoBehaviour behaviour in behaviours)
		{
			// Each GameObject is handled once, from its first MonoBehaviour.
			if (behaviour.GetComponent<MonoBehaviour>() != behaviour)
			{
				continue;
			}
			//Gets all components attached to the GameObject that implement IPostEvents.
			postEventItems = behaviour.GetComponents<IPostEvents>();
			// A GameObject may hold several IPostEvents components; each gets its call.
			foreach (IPostEvents postEventItem in postEventItems)
			{
				//Checks if the class that implemented the interface is not null.
				if (postEventItem != null)
				{
					//Calls the implemented method.
					postEventItem.PostStart();
				}
			}
		}
	}
}
