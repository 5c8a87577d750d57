// Stand-in for the Vectrosity asset's VectorObject3D: only a Behaviour to find and switch on/off (nothing drawn).
namespace Vectrosity
{
	public class VectorObject3D : UnityEngine.MonoBehaviour { }
}
