// Stand-in for the standard assets' car user control; only whether it is enabled is used.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
	public class CarUserControl : MonoBehaviour
	{
	}
}
