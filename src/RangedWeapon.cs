/*
 * Hitscan firing. Each shot spends ammunition, restarts the shot sound, shows the muzzle flash for
 * 0.1 s, and casts a ray from fireSpot along its negative X axis, up to range. Bodies with a
 * CharLife take damage and get a blood effect; any other hit gets sparks.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
    public Transform fire;
    public Transform sparks;
    public Transform blood;
    public Transform fireSpot;
    protected AudioSource audioSource;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        // SingleAttack plays this AudioSource on every shot, so the weapon's object needs one.
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void SingleAttack(float strength)
    {
        // Stamina is consumed even when the magazine is empty and the shot is skipped.
        OnStaminaConsumingMethod();
        if (weaponAmmo <= 0)
            return;
        weaponAmmo -= bulletsConsumedPerShot;
        audioSource.Stop();
        audioSource.Play();
        fire.gameObject.SetActive(true);
        // Invoke finds FireOff by name, so renaming that method stops the flash from turning off.
        Invoke("FireOff", 0.1f);

        Transform spot = null;
        RaycastHit hit;

        Vector3 pos = fireSpot.position;
        Debug.DrawRay(pos, -fireSpot.right * 100);
        if (Physics.Raycast(pos, -fireSpot.right, out hit, range))
        {

            if (hit.rigidbody != null)
            {
                // Damage goes to the CharLife of the hit body or its nearest parent that has one.
                if (hit.rigidbody.GetComponentInParent<CharLife>())
                {
                    // Full damage is dealt regardless of strength.
                    hit.rigidbody.GetComponentInParent<CharLife>().SetDamage(damage, 0.2f);
                    spot = Instantiate(blood, hit.point, new Quaternion());
                    Destroy(spot.gameObject, 0.5f);
                }
                if (hit.rigidbody != null)
                    hit.rigidbody.AddForce((-transform.right * 1).normalized * 10000);
                Debug.Log("single attack " + gameObject.name);
            }
            // Sparks appear on every hit that produced no blood, including rigid bodies without
            // CharLife.
            if (spot == null)
            {
                spot = Instantiate(sparks, hit.point, new Quaternion());
                Destroy(spot.gameObject, 0.3f);
            }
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

    protected void FireOff()
    {
        fire.gameObject.SetActive(false);
    }


}
