/*
 * Water trigger that ends the run for what enters it. A car whose root has an enabled
 * CarUserControl loses control and shows an interstitial when AdsManager exists. It also shows the
 * death text and restart button, slows time to a tenth, turns CameraFollowChar off and points
 * CameraFollowCar at the car from distance 5. A root with an enabled CharLife takes 10000 damage;
 * the two checks run independently.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car; 

public class WaterKill : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    void OnTriggerEnter(Collider c) {
		// Control is disabled below, so the car's other colliders entering afterwards do not
		// repeat this.
		if (c.transform.root.GetComponent<CarUserControl>() && c.transform.root.GetComponent<CarUserControl>().enabled){

            if (AdsManager.Instance != null) AdsManager.Instance.ShowInterstitial();
            c.transform.root.GetComponent<CarUserControl>().enabled = false;
            // GameObject.Find sees only active objects, so DeathText, RestartButtonDeath and
            // UserPanel must be active in the scene.
            GameObject.Find("DeathText").GetComponent<Text>().enabled = true;
            GameObject.Find("RestartButtonDeath").GetComponent<Image>().enabled = true;
            GameObject.Find("RestartButtonDeath").GetComponent<Button>().enabled = true;
            if (Application.systemLanguage != SystemLanguage.Russian) { GameObject.Find("DeathText").GetComponent<Text>().text = "You Are Dead"; }
            Time.timeScale = 0.1f;
            CameraFollowCar.Inst.enabled = true;
            CameraFollowCar.Inst.SetTarget(c.transform.root.GetComponent<Rigidbody>());
            CameraFollowCar.Inst.dist = 5f;
            CameraFollowCar.Inst.camera_speed_kof = 10f;
            CameraFollowCar.Inst.fixet_to_target = true;
            CameraFollowChar.inst.enabled = false;
            GameObject.Find("UserPanel").SetActive(false);
        }
        if (c.transform.root.GetComponent<CharLife>() && c.transform.root.GetComponent<CharLife>().enabled) {
            c.transform.root.GetComponent<CharLife>().SetDamage(10000f, 1f);
		} 
    }
}
