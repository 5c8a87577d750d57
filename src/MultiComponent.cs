using UnityEngine;

/// <summary>
/// Base of the components that can sit several times on one object, such as Weapon and Targeting.
/// Components with the same group ID work together: a Weapon fires at the target of the Targeting
/// of its group, and group 0 holds the main ones.
/// </summary>
public class MultiComponent : MonoBehaviour
{
	public int m_GroupID = 0;
}
