/*
 * Each physics step, looks for a stopped car within 2 units and shows the car-entry button aimed
 * at it, hiding the button otherwise; the button is found once in Start, so it must exist in the
 * scene by then.
 */
using UnityEngine;

public class CarDetecting : MonoBehaviour {
    private CarEnterBtn carBtn = null;

    private void Start()
    {
        this.carBtn = FindObjectOfType<CarEnterBtn>();
    }
    void FixedUpdate () {
        Collider[] list_col = Physics.OverlapSphere(transform.position, 2);
        foreach (Collider item in list_col)
        {
            if (item.GetComponentInParent<RCC_CarControllerV3>())
            {
                // Roots with QuestMoveToPoint are skipped; the first car passing every check wins
                // and ends the step early.
                if (item.transform.root.GetComponent<QuestMoveToPoint>() == null)
                {
                    if (item.GetComponentInParent<Rigidbody>().velocity.magnitude < 1)
                    {
                        this.carBtn.gameObject.SetActive(true);
                        this.carBtn.SetTarget(item.transform.root);
                        return;
                    }
                }
            }
        }

        if (this.carBtn)
        {
            this.carBtn.gameObject.SetActive(false);
        }
        return;
    }
	void OnTriggerEnter (Collider col) {
	}
	void OnTriggerExit (Collider col) {
	}
}
