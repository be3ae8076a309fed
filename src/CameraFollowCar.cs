/*
 * Chase camera for a Rigidbody: each physics step it smooths the target's position and velocity,
 * then places itself behind and above along the smoothed horizontal heading, looking slightly
 * ahead. Awake publishes the instance through Inst.
 */
using UnityEngine;

public class CameraFollowCar : MonoBehaviour {

	public Rigidbody target;
	public float dist=8;

	public bool fixet_to_target;

	public static CameraFollowCar Inst;

	private Vector3 look_pos=Vector3.zero;
	private Vector3 look_vel=Vector3.zero;

	public float camera_speed_kof=2;

	private Vector3 v_norm;
	private 	Vector3 def_p;

	void screenShoote()
	{
		if(Application.platform==RuntimePlatform.WindowsEditor)
		{
				Application.CaptureScreenshot (Application.persistentDataPath + "/screen"+Random.Range(0,11111).ToString ()+".png");
				Invoke ("screenShoote",5);
		}
	}
	
	void Awake()
	{
		Inst=this;
	}

	// Use this for initialization
	void Start () 
	{
		v_norm=Vector3.forward;
		if(target)
		{
			v_norm=target.transform.forward;
			look_pos=target.transform.position;
		}
	}
	
	public void SetTarget(Rigidbody t)
	{
		target=t;
		v_norm=target.transform.forward;
		look_pos=target.transform.position;
	}
	
	void FixedUpdate () 
	{
		if (!target)
			return;

		// Each step closes a share of the gap: camera_speed_kof 2 at deltaTime 0.02 closes 4%.
		look_vel+=(target.velocity-look_vel)*camera_speed_kof*Time.deltaTime;
		look_pos+=(target.transform.position-look_pos)*camera_speed_kof*Time.deltaTime;
		// Below a speed of 0.1, or with purely vertical velocity, the heading instead turns 5
		// degrees per second.
		if(look_vel.magnitude>0.1f&&(look_vel.x!=0||look_vel.z!=0))
			v_norm=new Vector3(look_vel.normalized.x,0,look_vel.normalized.z).normalized;
		else
			v_norm=Quaternion.Euler(0,5*Time.deltaTime,0)*v_norm;

		// With dist 8 the camera sits 8 units behind and 3.2 above.
		transform.position=look_pos+look_vel/camera_speed_kof-v_norm*dist+Vector3.up*dist/2.5f;
		transform.LookAt(look_pos+look_vel);
		if(fixet_to_target)
		transform.LookAt(target.transform.position);
	}
}
