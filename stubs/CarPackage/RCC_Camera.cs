// Stand-in for the car physics package's camera: only the car it follows is kept.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
	public Transform playerCar;
}
