/*
 * Crossfades two exposed mixer volumes, ActionVolume and NoActionVolume, both set through the
 * action group's mixer. Start mutes both to -80 dB. Each frame, the current state's volume rises
 * toward 0 first, and only once it reaches 0 does the other volume fall toward -80.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicGenerator : MonoBehaviour 
{
	public AudioMixerGroup action;
	public AudioMixerGroup no_action;

	private float cur_temp=0;
	/// <summary>
	/// At 0.1 the fade moves 8 dB per second, so a full 80 dB fade takes 10 seconds.
	/// </summary>
	private float speed_change=0.1f;


	// Use this for initialization
	void Start () 
	{
		action.audioMixer.SetFloat("ActionVolume",-80);
		action.audioMixer.SetFloat("NoActionVolume",-80);

	}
	
	// Update is called once per frame
	void Update () 
	{
		float a,b;

		// cur_temp below 0.2 counts as the calm state.
		if(cur_temp<0.2f)
		{
			action.audioMixer.GetFloat("ActionVolume",out a);
			action.audioMixer.GetFloat("NoActionVolume",out b);

			if(b<0)
			{
				action.audioMixer.SetFloat("NoActionVolume",b+80*Time.deltaTime*speed_change);
			}
			else if(a>-80)
			{
				action.audioMixer.SetFloat("ActionVolume",a-80*Time.deltaTime*speed_change);
			}
		}
		else
		{
			action.audioMixer.GetFloat("NoActionVolume",out a);
			action.audioMixer.GetFloat("ActionVolume",out b);

			if(b<0)
			{
				action.audioMixer.SetFloat("ActionVolume",b+80*Time.deltaTime*speed_change);
			}
			else if(a>-80)
			{
				action.audioMixer.SetFloat("NoActionVolume",a-80*Time.deltaTime*speed_change);
			}
		}

		// The Space key toggles between states; Set chooses one.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// Any nonzero value, such as 0.5 from Set, toggles to 0.
			if(cur_temp==0)
				cur_temp=1;
			else
				cur_temp=0;
		}
	}

	public void Set(float temp)
	{
		cur_temp=temp;
	}
	
}
