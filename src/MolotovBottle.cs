using UnityEngine;

/// <summary>
/// Breaks on the first collision of any kind and leaves fire at that point.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class MolotovBottle : MonoBehaviour
{
    public GameObject firePrefab;
    public AudioClip bottleBrakeSound;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    private void OnCollisionEnter(Collision other)
    {
        Instantiate(firePrefab,transform.position,Quaternion.identity);
        SoundPlayer.Instance.Play(bottleBrakeSound);
        Destroy(gameObject);
 
    }
}
