// Stand-in for the car physics package's controller: it only keeps whether the engine runs and
// whether the car takes control.
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool engineRunning;
	public bool canControl;

	public void KillOrStartEngine()
	{
		engineRunning = !engineRunning;
	}

	public IEnumerator StartEngine()
	{
		yield return new WaitForSeconds(0.5f);
		engineRunning = true;
	}
}
