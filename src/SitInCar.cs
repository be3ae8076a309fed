using UnityEngine;

public class SitInCar : MonoBehaviour {

    public Transform nextPoint = null;
    public Transform carToDeliver;

    void Awake()
    {
        // Unparenting keeps this point from following the moving parent.
        transform.SetParent(null);
    }
    // Update is called once per frame
    void Update () {
        // While the player drives the car to deliver, the marker points at the drop-off; otherwise
        // it points back to this object. Without an indicator or a free mark there is no marker.
        if (GetComponent<IndicateObjOnMap>() && GetComponent<IndicateObjOnMap>().Mark && Camera.main.transform.root.GetComponent<RCC_Camera>()
            && Camera.main.transform.root.GetComponent<RCC_Camera>().enabled
            && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null
            && Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.Equals(carToDeliver))
        {
            GetComponent<IndicateObjOnMap>().Mark.target = nextPoint;
        }
        else if (GetComponent<IndicateObjOnMap>() && GetComponent<IndicateObjOnMap>().Mark)
        {
            GetComponent<IndicateObjOnMap>().Mark.target = transform;
        }

        // Delivery is done when this object comes within 5 units of nextPoint.
        if(Vector3.Distance(nextPoint.position, transform.position) < 5)
        {
            FindObjectOfType<BaseQuest>().Completed(true);
            // Removing this component stops Completed from being called again in later frames.
            Destroy(GetComponent<SitInCar>());
        }
    }
}
