/*
 * Scrolls this renderer's main texture at one unit per second, wrapping to zero past 1.
 * Renderer.material gives a per-object copy, so other users of the material are unaffected.
 */
using UnityEngine;

public class MoveYhisMaterial : MonoBehaviour {
	 
 
	Material arrow;
	void Start () {
		arrow = this.GetComponent<Renderer>().material;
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
