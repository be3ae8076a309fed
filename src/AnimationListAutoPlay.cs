using UnityEngine;

public class AnimationListAutoPlay : MonoBehaviour {
	Animation an;
	public AnimationClip[] animations;
	int index;
	// Use this for initialization
	void Start () {
		index=0;
		an = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		// Plays each clip once in order, starting the next when the current one stops; after the
		// last, nothing more plays.
		if(!an.isPlaying&&index<animations.Length)
		{
			an.clip=animations[index];
			an.Play();
			index++;
		}
	}
}
