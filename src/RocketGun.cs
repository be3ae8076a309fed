/*
 * Rocket launcher that shares RangedWeapon's ammunition, sound and flash handling. A hit only
 * spawns the explosion prefab at the hit point and deals no direct damage here, and a miss within
 * range spawns nothing.
 */
using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        if (weaponAmmo <= 0)
            return;
        weaponAmmo -= bulletsConsumedPerShot;

        audioSource.Stop();
        audioSource.Play();
        fire.gameObject.SetActive(true);
        Invoke("FireOff", 0.1f);

        RaycastHit hit;

        Vector3 pos = fireSpot.position;
        Debug.DrawRay(pos, -fireSpot.right * 100);
        if (Physics.Raycast(pos, -fireSpot.right, out hit, range))
        {
            Instantiate(explosion, hit.point, new Quaternion());
        }
    }

}
