/*
 * An empty marker component that holds no data or behaviour of its own.
 */
using UnityEngine;

public class DontDestroyCatSceneObject : MonoBehaviour {
}
