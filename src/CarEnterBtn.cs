/*
 * Swaps the player from foot to a car. SetTarget must give it the car first, or a click does
 * nothing. On a click it hides the hero and the button, hands the camera from CameraFollowChar to
 * CameraFollowCar and RCC_Camera, and gives the car control and a started engine.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarEnterBtn : MonoBehaviour {
	Transform car;

	void Start () {
		GetComponent<Button>().onClick.AddListener(EnterCar);
	}

	public void SetTarget (Transform car) {
		this.car = car;
	}

	void EnterCar () {
		if (!car)
			return;
		CharParameters.inst.gameObject.SetActive(false);
		gameObject.SetActive(false);
		CameraFollowChar.inst.enabled = false;

		CameraFollowCar followCar = Camera.main.GetComponent<CameraFollowCar>();
		followCar.enabled = true;
		followCar.SetTarget(car.GetComponent<Rigidbody>());

		RCC_Camera rccCamera = Camera.main.transform.root.GetComponent<RCC_Camera>();
		if (rccCamera) {
			rccCamera.enabled = true;
			rccCamera.playerCar = car;
		}

		RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
		controller.canControl = true;
		// Run on the car, since this button's object is now inactive.
		if (!controller.engineRunning)
			controller.StartCoroutine(controller.StartEngine());
	}
}
