// Stand-in for the car physics package's AI driver: while the car is controllable and its engine
// runs, it drives the car's Rigidbody straight at the target at a steady speed.
using UnityEngine;

public class RCC_AICarController : MonoBehaviour
{
	public float speed = 10;
	Transform target;

	public void SetTarget(Transform t)
	{
		target = t;
	}

	void FixedUpdate()
	{
		RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
		if (!car.canControl || !car.engineRunning)
			return;
		Rigidbody body = GetComponent<Rigidbody>();
		Vector3 direction = target.position - transform.position;
		direction.y = 0;
		direction = direction.normalized;
		body.velocity = direction * speed + Vector3.up * body.velocity.y;
		transform.rotation = Quaternion.LookRotation(direction);
	}
}
