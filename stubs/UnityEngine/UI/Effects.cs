// Stand-in for the Unity engine: the UI mesh effects (Shadow), which change nothing since nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
	}
}
