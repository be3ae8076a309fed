/*
 * Thrown weapon. Each attack cycle waits throwingTimeOffset, spawns itemPrefab with a set
 * velocity, then hides the in-hand mesh for shootingFrequency seconds before showing it again.
 * StopAttack also shows the mesh, so stopping during the hidden wait leaves it visible.
 */
using UnityEngine;
using System.Collections;

public class ThrowingWeapon : Weapon
{
    public GameObject itemPrefab;
    public GameObject itemMesh;
    public float throwingTimeOffset;
    public Vector3 missileDirection;
    public float missileVelocityMagnitude;
    private AudioSource audioSource;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        if (weaponAmmo <= 0)
            return;
        weaponAmmo -= bulletsConsumedPerShot;

        audioSource.Stop();
        audioSource.Play();
        Vector3 spawnPos = transform.position;
        // The missile starts 0.3 units in front of the root object.
        GameObject grenade = Instantiate(itemPrefab, spawnPos+ transform.root.forward * 0.3f, new Quaternion());
        // missileDirection is read in the root's frame: x forward, y up, z right. (1, 0.5, 0) with
        // magnitude 10 gives 10 forward and 5 up. The prefab needs a Rigidbody.
        grenade.GetComponent<Rigidbody>().velocity = (missileDirection.x * transform.root.forward + missileDirection.y * transform.root.up + missileDirection.z * transform.root.right) * missileVelocityMagnitude;
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
        ShowWeapon();
    }

    public override IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            if (weaponAmmo <= 0 && bulletsConsumedPerShot!=0)
            {
                // Unlike Weapon.Shooting, this waits no reloadingTime after the reload event.
                OnReloadMethod();
            }
            else
            {
                yield return new WaitForSeconds(throwingTimeOffset);
                SingleAttack(strength);
            }
            HideWeapon();
            yield return new WaitForSeconds(shootingFrequency);
            ShowWeapon();
        }
    }

    protected void HideWeapon()
    {
        itemMesh.SetActive(false);
    }

    protected void ShowWeapon()
    {
        itemMesh.SetActive(true);
    }

}
