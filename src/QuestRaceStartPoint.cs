/*
 * Starts a race when the player's car enters. It moves the map marker from this point to the
 * finish, enables the finish collider, and spawns an AI rival at this point's position. The
 * rival's engine is started and it is sent toward the finish.
 */
using UnityEngine;

public class QuestRaceStartPoint : MonoBehaviour
{

    public Transform enemieCarPref;
    public Transform finish_point = null;

    [HideInInspector]
    public Transform car_t = null;
    // Use this for initialization
    void Start () {
	
	}

    void OnTriggerEnter(Collider c)
    {

        // The car_t null check lets the race start only once; car_t is also how the finish point
        // recognises the rival.
        if (Camera.main.transform.root.GetComponent<RCC_Camera>() 
            && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled 
            && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.Equals(c.transform.root)
            && car_t == null)
        {
            GetComponent<IndicateObjOnMap>().enabled = false;
            finish_point.GetComponent<IndicateObjOnMap>().enabled = true;
            finish_point.GetComponent<Collider>().enabled = true;

            // The rival spawns at this trigger's position and rotation.
            car_t = Instantiate(enemieCarPref, transform.position, transform.rotation);
            RCC_AICarController _aiController = car_t.gameObject.AddComponent<RCC_AICarController>();
            RCC_CarControllerV3 _carController = car_t.gameObject.GetComponent<RCC_CarControllerV3>();
            _carController.canControl = true;
            // StartEngine runs as a coroutine hosted by this component.
            if (!_carController.engineRunning)
                StartCoroutine(_carController.StartEngine());
            _aiController.SetTarget(finish_point);
            // A forward speed of 1 unit per second gives the rival an initial push.
            car_t.GetComponent<Rigidbody>().velocity = car_t.forward * 1f;
        }
    }
}
