/*
 * Groups this object's child trees into square grid blocks under a shared parent. At a fixed
 * interval, it then shows only the blocks within dist of the main camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreesLod:MonoBehaviour {
    const float worldSize = 1500; // max terrain size(or bounds) for block generation 
    public float blockSize = 100;
    public float dist = 300;
    float intr = 0.3f; // interval of script refresh
	void Start () { 
        // The refresh interval grows with dist: 0.3 × 300/50 gives 1.8 seconds by default,
        // computed before lodBias scales dist.
        intr *= (dist/50);
        t1 = intr*UnityEngine.Random.value;
        parent_obj = new GameObject().transform;
        parent_obj.name = "TreesLod_"+transform.name; 
        blockSize *= QualitySettings.lodBias;
        dist *= QualitySettings.lodBias;
        
        blocks = new List<TreesBlock>();
		trees = new Transform[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
			trees[i]=transform.GetChild(i);
		
		// Block centres are 2×blockSize apart, and each block takes trees within blockSize on x
		// and z, so the blocks tile. With size 100, centres run from -1500 to 1300, covering -1600
		// to 1400. Trees outside that range stay under this object and are never toggled.
		for (float x=-worldSize; x < worldSize; x+=blockSize*2){
			for (float z=-worldSize; z < worldSize; z+=blockSize*2){
				var b = new TreesBlock(new Vector3(x,0,z),trees,blockSize);
                if (b.GetCount() > 0) blocks.Add(b);
			}
		}
	}  
    /// <summary>
    /// Static, so every TreesLod shares it and each Start replaces it. Blocks built earlier keep
    /// their old parent.
    /// </summary>
    static Transform parent_obj;
    float t1 = 0; // Timer of update  
	void Update () { 
        // ограничения на вызовы функции
        if (Time.deltaTime < intr) t1 += Time.deltaTime;
        if (t1 < intr) return; // interval
        if (Camera.main == null) return; // no camera	 
        t1 = 0;
		// Block positions have y 0, so camera height counts toward the distance.
		foreach (var b in blocks) 
			b.SetActive (Vector3.Distance(b.GetPos(), Camera.main.transform.position) < dist);
	}
	Transform[] trees;
	List<TreesBlock> blocks;
	
	struct TreesBlock{
		Transform this_t;
		public TreesBlock(Vector3 p, Transform[] all, float size){
			this_t = new GameObject().transform;
			this_t.position = p;
			this_t.SetParent(parent_obj);
			
			foreach (var a in all){
				var delta = (a.position - this_t.position);
				if (Mathf.Abs(delta.x) <= size && Mathf.Abs(delta.z) <= size)
					a.SetParent(this_t);
			}
			SetActive(false);
			this_t.gameObject.name = "treesBlocs pos = "+this_t.position;
			if(GetCount() == 0) DestroyObj();
		}
		
		public void SetActive(bool v){
			this_t.gameObject.SetActive(v);
		}
		
		public Vector3 GetPos(){
			return this_t.position;
		}
		public int GetCount(){
			return this_t.childCount; 
		}
		public void DestroyObj(){
			GameObject.Destroy(this_t.gameObject);
		}
	}
}
