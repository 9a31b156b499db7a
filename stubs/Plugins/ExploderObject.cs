// Stand-in for the Exploder asset's ExploderObject: the game only holds one, so it is empty.
namespace Exploder
{
	public class ExploderObject : UnityEngine.MonoBehaviour { }
}
