/*
 * Scrolls the assigned material's main texture upward by one texture height per second, resetting
 * the offset to zero once it passes 1.
 */
using UnityEngine;

public class MaterialMove : MonoBehaviour {
	 
 
	public Material arrow;
	void Start () {
		arrow.mainTextureOffset = new Vector2(0, 0);
	}
	  
	void FixedUpdate () {
		if (arrow.mainTextureOffset.y > 1) {
			arrow.mainTextureOffset = new Vector2(0, 0);
		}
		else {	
			arrow.mainTextureOffset = new Vector2(0, arrow.mainTextureOffset.y+Time.fixedDeltaTime);
		}
		 
		
	}
}
