using UnityEngine;

/// <summary>
/// Controller for the Power Node structure: a link of the power network with no weapons, never
/// upgraded (IsMaxUpgradeLevel answers max for it).
/// </summary>
public class StructurePowerNodeController : StructureController
{
	public override StructureType GetStructureType()
	{
		return StructureType.PowerNode;
	}
}
