/*
 * Flickers the Light on the same object. Each frame, a Perlin sample sets the intensity between
 * the base minus flickerIntensity and the base, for example 0.5 to 1 for a base of 1.
 */
using UnityEngine;


public class LightFlicker : MonoBehaviour
{

	private float baseIntensity;
	private Light lightComp;

	public bool flicker = true;
	public float flickerIntensity = 0.5f;

	void Awake()
	{
		lightComp = gameObject.GetComponent<Light>();
		baseIntensity = lightComp.intensity;
	}
		
	void Update()
	{
		if (flicker) {
			float perlin = Mathf.PerlinNoise (Random.Range (0.0f, 1000.0f), Time.time);
			lightComp.intensity = Mathf.Lerp (baseIntensity - flickerIntensity, baseIntensity, perlin);
		}
	}
}
