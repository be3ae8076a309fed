/*
 * Burning area that destroys itself after lifeTime seconds. While it touches an IFire object, it
 * damages that object each physics step, and once the object's resistance is spent it attaches a
 * copy of itself to the object.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    public float damage;
    public float lifeTime;
    private float currentLifeTime;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        currentLifeTime += Time.deltaTime;
        if (lifeTime < currentLifeTime)
            Destroy(gameObject);
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<IFire>() != null)
        {
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);

            // The child check keeps each object to one attached fire.
            if (other.gameObject.GetComponent<IFire>().FireResistance <= 0 && other.transform.GetComponentsInChildren<Fire>().Length == 0)
            {
                GameObject fire = Instantiate(gameObject, Vector3.zero, new Quaternion());
                fire.transform.SetParent(other.gameObject.transform);
                fire.transform.localPosition = Vector3.zero;
            }
        }
    }
}
