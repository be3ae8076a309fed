/*
 * Base weapon. StartAttack runs the Shooting coroutine, which attacks every shootingFrequency
 * seconds while shooting stays true and raises OnReloading when out of ammunition. StopAttack
 * clears the flag and stops the stored coroutine. Subclass attacks call OnStaminaConsumingMethod
 * to raise OnStaminaConsuming once per attack.
 */
using UnityEngine;
using System.Collections;

public class Weapon : MonoBehaviour {
    public bool shooting;
    public bool reloading;
    public bool rotateSpine;
    public WeaponID weaponID;
    /// <summary>
    /// Starts at 0 unless set through WeaponAmmo, so a weapon that consumes ammunition raises
    /// OnReloading on its first cycle.
    /// </summary>
    protected int weaponAmmo;
    public int maxWeaponAmmo;
    public float reloadingTime;
    public float shootingFrequency = 2;
    public float range;
    public float damage;
    public float staminaConsuming;


    public event System.Action OnReloading;
    public event System.Action OnStaminaConsuming;
    protected IEnumerator shootingCoroutine;
    public int bulletsConsumedPerShot = 1;
    public int bulletsFiredPerShot = 1;
    public int WeaponAmmo
    {
        get { return weaponAmmo; }
        set { weaponAmmo = value; }
    }


    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void StartAttack(float strength)
    {
        shooting = true;
        // The enumerator is kept so StopAttack can stop this exact coroutine.
        shootingCoroutine = Shooting(strength);
        StartCoroutine(shootingCoroutine);
    }

    public virtual void StopAttack()
    {
        shooting = false;
        if (shootingCoroutine != null)
            StopCoroutine(shootingCoroutine);

    }

    public virtual void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

    }

    public virtual IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            // A bulletsConsumedPerShot of 0 never triggers reloading. If reloading is already set,
            // the coroutine ends instead of raising OnReloading again.
            if (weaponAmmo <= 0 && bulletsConsumedPerShot != 0)
            {
                if (reloading)
                    yield break;
                OnReloadMethod();
                yield return new WaitForSeconds(reloadingTime);
            }
            else
                SingleAttack(strength);
            yield return new WaitForSeconds(shootingFrequency);
        }
    }

    protected virtual void OnReloadMethod()
    {
        // The null check covers the case where the event has no subscribers.
        if (OnReloading != null)
            OnReloading();
    }

    protected virtual void OnStaminaConsumingMethod()
    {
        if (OnStaminaConsuming != null)
            OnStaminaConsuming();
    }

    public enum WeaponID
    {
        noWeapon,
        knife,
        pistol,
        automatic,
        shotgun,
        rocketgun,
        molotov
    };

}
