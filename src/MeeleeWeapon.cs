/*
 * Melee attack done as a single raycast from the weapon along its root's forward direction,
 * limited to range.
 */
using UnityEngine;

public class MeeleeWeapon : Weapon
{
    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Raises the stamina event even when nothing is hit, and no ammunition is checked.
    /// </summary>
    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        Debug.DrawRay(transform.position, transform.root.forward);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.root.forward, out hit, range))
        {
            if (hit.rigidbody != null)
                if (hit.rigidbody.GetComponent<CharLife>())
                {
                    // Only bodies with CharLife on the hit Rigidbody's object are affected. Damage
                    // scales with strength, and the push is 7500 times strength along the weapon's
                    // forward tilted upward, so 15000 at strength 2.
                    hit.rigidbody.GetComponent<CharLife>().SetDamage(damage * strength, 0.2f);
                    if (hit.rigidbody != null)
                        hit.rigidbody.AddForce((transform.forward + Vector3.up * 1).normalized * 15000 * (strength / 2));
                }
            Debug.Log("single attack +" + gameObject.name);
        }
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }
}
