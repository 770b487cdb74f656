// Stand-in for the Tapjoy SDK (TapjoyUnity.TapjoyComponent): the scene component that auto-connects on start.
using UnityEngine;

namespace TapjoyUnity
{
	public class TapjoyComponent : MonoBehaviour
	{
		void Start()
		{
			Tapjoy.Connect();
		}
	}
}
