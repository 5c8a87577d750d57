/*
 * Locks gameplay controls at start, then triggers victory once the station is damaged.
 */
using UnityEngine;

public class PrologueManager : MonoBehaviour
{

	void Start (){
		GameUIManager.TurnOffGameplayControls();
	}

	void Update ()
	{
		// Checked every frame, so the victory call repeats while health stays below 0.9.
		if (StructureManager.SpaceStationGetHealthCoef() < 0.9f)
		{
			LevelManager.ActivateVictorySequence();
		}
	}
}
