/*
 * Keeps up to limit random prefab copies alive near the main camera, placing them at this object's
 * child transforms. Start removes mesh renderers and records the children as spawn points.
 * StartGenerate then runs SpawnObjects. Each pass culls objects beyond spawnDistance, refills the
 * count one spawn at a time and drops each new object onto the ground below it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator : MonoBehaviour {

    public Transform[] prefabs;
    public float destroyDistance;
    public int limit = 7; 
    /// <summary>
    /// Used both as the spawn-point radius and as the distance past which DestroyFarObjects removes
    /// objects. CheckVisibility also uses half of it.
    /// </summary>
    public float spawnDistance = 80f;
    public bool enableOnStart = false;
    
    private List<Transform> spawnPoints = new List<Transform>();
    private List<Transform> spawnedObjects = new List<Transform>();
    private float spawnInterval = 0.5f;
    private Coroutine spawnRoutine;


    // Use this for initialization
    protected virtual void Start () {
        // Initialize
        if (GetComponent<MeshRenderer>() != null) {
            Destroy(GetComponent<MeshRenderer>());
        }

        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
        // GetComponentsInChildren includes this transform itself, so it is removed to leave only
        // descendants as spawn points.
        spawnPoints.Remove(transform);

        // Disable childrens mesh renderer
        foreach (Transform t in spawnPoints) {
            if (t.GetComponent<MeshRenderer>() != null) {
                Destroy(t.GetComponent<MeshRenderer>());
            }
        }

        if (enableOnStart) {
            StartGenerate();
        }
    }
    
    protected virtual IEnumerator SpawnObjects() {
        while (true) {
            DestroyFarObjects();
            if (spawnedObjects.Count < limit) { 
                yield return null;
            }

            // Computed once per pass. With limit 7 and 4 live objects, three spawns follow, 0.1
            // seconds apart. At the limit it is 0, and only spawnInterval is waited.
            int spawnCount = limit - spawnedObjects.Count;

            // Spawn new prefabs
            for (int i = 0; i < spawnCount; i++) {

                Transform spawnPoint = null;
                // A failed lookup decrements i, so the same slot is retried after the 0.1 second
                // wait until a spawn succeeds.
                if (GetSpawnPoint(Camera.main, spawnDistance, out spawnPoint)) {
                    Transform t = SpawnNewObject(spawnPoint);
                    Vector3 newPos = t.position;
                    if (Align(t, out newPos)) {
                        t.position = newPos; // align to terrain
                    }
                }
                else {
                    // Decrement
                    i--;
                }

                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(spawnInterval);
        }
    }
    
    // Destroy all objects which are not visible anymore
    private void DestroyFarObjects() {
        // Removing at i and stepping i back keeps the next element from being skipped. The null
        // test catches objects Unity has already destroyed.
        for (int i = 0; i < spawnedObjects.Count; i++) {
            // POINT IS NULL COZ ITS DESTROYED BEFORE END OF FRAME
            if (spawnedObjects[i] == null) {
                spawnedObjects.RemoveAt(i);
                i--;
            }
            else if (Vector3.Distance(spawnedObjects[i].position, Camera.main.transform.position) > spawnDistance) {
                if (spawnedObjects[i] != null) {
                    Destroy(spawnedObjects[i].gameObject);
                }
                spawnedObjects.RemoveAt(i);
                i--;
            }
        }
    }
    
    // Return a newly spawned object. Override to perform additional tasks after the object is instantiated
    protected virtual Transform SpawnNewObject(Vector3 position, Quaternion rotation) {
        Transform o = Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)], position, rotation);
        spawnedObjects.Add(o);
        return o;
    }

    // Return a newly spawned object. Override to perform additional tasks after the object is instantiated
    protected virtual Transform SpawnNewObject(Transform point) {
        // Picks a prefab uniformly from prefabs, since the int Random.Range excludes its upper
        // bound, and registers it for distance culling. prefabs must not be empty.
        Transform p = Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)], point.position, point.rotation);
        spawnedObjects.Add(p);
        return p;
    }
    
    // Get a valid spawn position 
    protected bool GetSpawnPoint(Camera relativeTo, float radius, out Transform spawnPoint) {
        List<Transform> validSpawnPoints = new List<Transform>();
        spawnPoint = null;
        foreach (Transform t in spawnPoints) {
            if (Vector3.Distance(relativeTo.transform.position, t.position) < spawnDistance && CheckVisibility(relativeTo, t)) {
                validSpawnPoints.Add(t);
                continue;
            }
        }

        // Only one candidate is drawn. If its space is occupied, the method returns false without
        // trying the others, leaving spawnPoint set to that candidate.
        if (validSpawnPoints.Count > 0) {
            spawnPoint = validSpawnPoints[UnityEngine.Random.Range(0, validSpawnPoints.Count)];
            if (CheckSpaceIsFree(spawnPoint.position)) {
                return true;
            }
        }
        return false;
    }

    // Return true If there are no colliders on the scene withing certain distance from a point
    protected bool CheckSpaceIsFree(Vector3 point) {
        // Static colliders never block a spawn. Only a collider with a Rigidbody on itself or on
        // its root does.
        Collider[] c = Physics.OverlapSphere(point, 5f);
        if (c.Length == 0) {
            return true;
        }
        else {
            foreach (Collider co in c) {
                if (co.GetComponent<Rigidbody>() != null) {
                    return false;
                }
                if (co.transform.root.GetComponent<Rigidbody>() != null) {
                    return false;
                }
            }
        }
        return true;
    }

    // Return true if this point visible from camera
    protected bool CheckVisibility(Camera cam, Transform point) {

        bool inViewport = GTAUtility.TransformInViewport(point, cam);

        // && binds tighter than ||, so this is false only for a point that is in the viewport,
        // within half spawnDistance (40 by default) and has an unobstructed line from the camera.
        // A point 30 units away in plain view fails; the same point behind a wall passes.
        return (inViewport && (Vector3.Distance(cam.transform.position, point.position) > spawnDistance * 0.5f) || (inViewport && Physics.Linecast(cam.transform.position, point.position, ~0, QueryTriggerInteraction.Ignore)) || !inViewport);
    }

    // Align object to terrain 
    protected bool Align(Transform t, out Vector3 newPosition) {
        newPosition = t.position;
        RaycastHit hit;
        // Casts three units down from the spawned position. With no hit, the position is left
        // unchanged.
        if (Physics.Raycast(t.position, Vector3.down, out hit, 3f)) {
            newPosition = hit.point;
            return true;
        }
        return false;
    }

    public virtual void StartGenerate() {
        // spawnPoints is filled in Start, so a call before Start has run does nothing.
        if (spawnPoints.Count == 0) {
            return;
        }
        // Stopping any previous routine keeps a single spawn loop running.
        if (spawnRoutine != null) StopCoroutine(spawnRoutine);
        spawnRoutine = StartCoroutine(SpawnObjects());
    }

    public virtual void StopGenerate() {
        if (spawnRoutine != null) StopCoroutine(spawnRoutine);
        spawnRoutine = null;
    }
}
