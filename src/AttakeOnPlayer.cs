using UnityEngine;

public class AttakeOnPlayer : MonoBehaviour {
	private CharLife charLife;
	// Use this for initialization
	void Start () {
		GetComponent<AIChar>().SetAttakedTarged(FindObjectOfType<CharParameters>().transform);
		charLife = GetComponent<CharLife>();
	}
	
	// Update is called once per frame
	void Update () {
		// A missing CharLife counts as a dead enemy, so the job still completes.
		if(charLife==null || charLife.lifes<=0)
		{
			// Destroying only this component keeps the body but makes sure Complete runs once.
			Destroy(this);
			JobsGenerator.inst.Complete();
		}
	}
}
