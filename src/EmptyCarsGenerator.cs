/*
 * Generator whose spawned cars come out parked. Each spawn's RCC_CarControllerV3 gets
 * KillOrStartEngine called if engineRunning is set, and canControl cleared. The other overrides
 * just defer to Generator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EmptyCarsGenerator : Generator {


    // Use this for initialization
    protected override void Start () {
        base.Start();
    }
    
    protected override Transform SpawnNewObject(Transform point) {
        Transform t =  base.SpawnNewObject(point);
        // Every prefab needs this component on its root object.
        RCC_CarControllerV3 c = t.gameObject.GetComponent<RCC_CarControllerV3>();
        if (c.engineRunning) { c.KillOrStartEngine(); }
        c.canControl = false;
        return t;
    }
    
    protected override IEnumerator SpawnObjects() {
        return base.SpawnObjects();
    }
    
    public override void StartGenerate() {
        base.StartGenerate();
    }
    
    public override void StopGenerate() {
        base.StopGenerate();
    }
}
