/*
 * Exercises weapons and damage in a simulated scene. Small builders make enemies, held weapons,
 * loaded guns, explosion prefabs and walls, and Gun builds on Held. Each test drives attacks with
 * Host.Step and Host.Run, then checks health, ammo, spawned effects and raised events. Count
 * tallies instantiated copies by the "(Clone)" suffix Unity gives them, so prefab templates are
 * not counted. Every test ends by asserting that Host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using ID = Weapon.WeaponID;

public class CombatTests : World
{
    /// <summary>
    /// Builds an enemy with physics, animation, AI and a CharLife holding the given health, which
    /// defaults to 10. The object is activated only after every component is added and lifes is
    /// set, so the components' startup sees the full setup.
    /// </summary>
    static CharLife Enemy(Vector3 position, float lifes = 10)
    {
        var go = Scenes.Off("Enemy");
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        // Raises the capsule one unit so the collider sits above the position rather than centred
        // on the feet.
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<Animator>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<AIChar>();
        var life = go.AddComponent<CharLife>();
        life.lifes = lifes;
        go.SetActive(true);
        return life;
    }

    /// <summary>
    /// Puts a weapon on a child one unit above the owner, with an AudioSource added before the
    /// weapon. Range 9 reaches every target the tests place, from 1.5 to about 9 units away.
    /// </summary>
    static T Held<T>(GameObject owner) where T : Weapon
    {
        var go = Scenes.Child("Weapon", owner);
        go.transform.localPosition = Vector3.up;
        go.AddComponent<AudioSource>();
        var weapon = go.AddComponent<T>();
        weapon.range = 9;
        return weapon;
    }

    /// <summary>
    /// Gives a ranged weapon its own owner and round count. The weapon's transform is its fire
    /// spot, so turning the gun turns the shot.
    /// </summary>
    static T Gun<T>(int rounds) where T : RangedWeapon
    {
        var gun = Held<T>(new GameObject("Owner"));
        gun.WeaponAmmo = rounds;
        gun.fireSpot = gun.transform;
        // The flash child starts inactive, so a test can see a shot switch it on and later off.
        gun.fire = Scenes.Child("Flash", gun.gameObject).transform;
        gun.fire.gameObject.SetActive(false);
        return gun;
    }

    /// <summary>
    /// Adds explosion damage with range 5 to a prefab template. It returns the transform because
    /// weapons and cars keep their explosion as a Transform.
    /// </summary>
    static Transform Boom(string name, float damage)
    {
        var boom = Host.Prefab(name).AddComponent<ExplosionDamage>();
        boom.explosionDamage = damage;
        boom.explosionRange = 5;
        return boom.transform;
    }

    /// <summary>
    /// Places a box collider at height 1 on the x axis, in a line of fire along x.
    /// </summary>
    static void Wall(float x) => new GameObject("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(x, 1, 0);

    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");

    [Fact]
    public void KnifeHurtsAndPushesEnemyAheadFistDoesNothing()
    {
        var owner = new GameObject("Owner");
        // Knife and fist share one owner. Both get damage 2 and count stamina use into one
        // counter, so the counter shows which weapon actually struck.
        var knife = Held<Knife>(owner);
        var fist = Held<Fist>(owner);
        knife.damage = fist.damage = 2;
        int stamina = 0;
        knife.OnStaminaConsuming += () => stamina++;
        fist.OnStaminaConsuming += () => stamina++;
        var life = Enemy(new Vector3(0, 0, 1.5f));
        // One step lets the new components start before any attack.
        Host.Step();

        // Even after a full start and swing and 0.1 s of play, the fist leaves the enemy at 10.
        fist.StartAttack(2);
        fist.SingleAttack(2);
        Host.Run(0.1f);
        Assert.Equal(10f, life.lifes);
        knife.SingleAttack(2);
        // With damage 2 and argument 2, the knife takes the enemy from 10 to 6 and consumes
        // stamina once. That single count comes from the knife, not the fist.
        Assert.Equal(new[] { 6f, 1 }, new[] { life.lifes, stamina });
        // A positive z velocity means the enemy, which stands 1.5 ahead on z, was pushed away.
        Assert.True(life.GetComponent<Rigidbody>().velocity.z > 0);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PistolBleedsEnemySparksOnWallAndReloadsWhenEmpty()
    {
        var pistol = Gun<Pistol>(2);
        pistol.damage = 3;
        pistol.blood = Host.Prefab("Blood").transform;
        pistol.sparks = Host.Prefab("Sparks").transform;
        pistol.shootingFrequency = 0.2f;
        var life = Enemy(new Vector3(-5, 0, 0));
        life.transform.parent = new GameObject("Quest").transform;
        Wall(7);
        Host.Step();

        // One shot with damage 3 takes the enemy from 10 to 7 and ammo from 2 to 1. The flash
        // turns on at once.
        pistol.SingleAttack(1);
        var flash = pistol.fire.gameObject;
        Assert.Equal(new[] { 7f, 1 }, new[] { life.lifes, pistol.WeaponAmmo });
        Assert.True(flash.activeSelf);
        // By 0.4 s the flash is off and one blood effect exists. By 0.6 s that effect has been
        // removed.
        Host.Run(0.4f);
        Assert.True(!flash.activeSelf && Count("Blood") == 1);
        Host.Run(0.2f);
        Assert.Equal(0, Count("Blood"));

        // Turning the fire spot half round aims at the wall at x 7, so hits make sparks instead of
        // blood.
        pistol.fireSpot.rotation = Quaternion.Euler(0, 180, 0);
        pistol.bulletsConsumedPerShot = 2;
        pistol.SingleAttack(1);
        pistol.SingleAttack(1);
        // Starting from 1 round, the first shot spends 2 and leaves -1. The second call adds no
        // spark, so only one spark exists.
        Assert.Equal(new[] { 0, 1, -1 }, new[] { Count("Blood"), Count("Sparks"), pistol.WeaponAmmo });

        int reloads = 0;
        pistol.OnReloading += () => reloads++;
        // Holding the attack with negative ammo starts reloading. After one second the flash is
        // off and every effect has expired.
        pistol.StartAttack(1);
        Host.Run(1);
        Assert.True(reloads > 0 && !flash.activeSelf && Count("Sparks") + Count("Blood") == 0);
        pistol.StopAttack();
        // After StopAttack no further reloads arrive in the next second.
        int seen = reloads;
        Host.Run(1);
        Assert.Equal(seen, reloads);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RocketBlastHurtsCarAndCharacterByDistanceCarExplodesOnce()
    {
        var gun = Gun<RocketGun>(2);
        // The rocket's blast does 12 damage within range 5.
        gun.explosion = Boom("Rocket", 12);
        Host.Step();
        Wall(-9);
        // The car and the enemy stand near the wall at x -9 but at different z, so the one blast
        // reaches them at different distances.
        var car = Scenes.Car(new Vector3(-8.5f, 1, 3)).AddComponent<CarLife>();
        Scenes.Child("Door", car.gameObject).AddComponent<BoxCollider>().transform.localPosition = Vector3.zero;
        car.explosion = Boom("CarBoom", 1);
        var life = Enemy(new Vector3(-8.5f, 1, -4));
        car.transform.parent = life.transform.parent = new GameObject("Quest").transform;

        gun.SingleAttack(1);
        Assert.Equal(1, Count("Rocket"));
        // A single rocket leaves the car at 84 and the enemy at 7, down from 10.
        Assert.Equal(new[] { 84f, 7f }, new[] { car.life, life.lifes });
        // Lowering the car to 16 lets the next blast destroy it. Exactly one car explosion is then
        // spawned.
        car.life = 16;
        gun.SingleAttack(1);
        Assert.Equal(1, Count("CarBoom"));
        gun.WeaponAmmo = -1;
        gun.SingleAttack(1);
        // With ammo at -1, firing leaves ammo unchanged and spawns no new rocket, so the count
        // stays at the two earlier ones.
        Assert.Equal(new[] { -1, 2 }, new[] { gun.WeaponAmmo, Count("Rocket") });
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MolotovBreaksIntoFireThatBurnsResistanceThenHealth()
    {
        Scenes.Ground();
        var sound = new GameObject("Sound").AddComponent<AudioSource>();
        sound.gameObject.AddComponent<SoundPlayer>();
        var owner = new GameObject("Owner");
        // The owner is turned 90 degrees; the launch velocity asserted below still follows
        // missileDirection as given.
        owner.transform.rotation = Quaternion.Euler(0, 90, 0);
        var molotov = Held<MolotovCocktail>(owner);
        molotov.WeaponAmmo = 1;
        molotov.missileDirection = new Vector3(2, 1, 0);
        molotov.missileVelocityMagnitude = 2;
        var bottle = Host.Prefab("Bottle").AddComponent<MolotovBottle>();
        bottle.gameObject.AddComponent<BoxCollider>();
        molotov.itemPrefab = bottle.gameObject;
        bottle.bottleBrakeSound = new AudioClip();
        var fire = Host.Prefab("Fire").AddComponent<Fire>();
        fire.damage = 20;
        fire.lifeTime = 0.3f;
        // A kinematic body keeps the fire from falling, and the trigger collider reports overlaps
        // instead of pushing bodies.
        fire.GetComponent<Rigidbody>().isKinematic = true;
        fire.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        fire.transform.localScale = Vector3.one * 2;
        bottle.firePrefab = fire.gameObject;
        // An enemy with 1000 health makes the first burn easy to detect.
        var life = Enemy(new Vector3(2, 0, 0), 1000);
        Host.Step();

        molotov.SingleAttack(1);
        // The bottle leaves at direction (2, 1, 0) times magnitude 2, which is (4, 2, 0).
        Assert.True(new Vector3(4, 2, 0) == GameObject.Find("Bottle(Clone)").GetComponent<Rigidbody>().velocity);
        // Steps until health changes, with a cap of 50 steps so a miss fails instead of hanging.
        for (int i = 0; i < 50 && life.lifes == 1000; i++) Host.Step();
        Assert.Null(GameObject.Find("Bottle(Clone)"));
        Assert.True(sound.isPlaying && sound.clip == bottle.bottleBrakeSound);
        // The break plays the bottle's clip through the sound player. The first burn leaves health
        // at 980 and FireResistance at -10.
        Assert.Equal(new[] { 980f, -10f }, new[] { life.lifes, life.FireResistance });
        Host.Run(0.1f);
        // Shortly after, one fire is attached under the enemy and two exist in all.
        Assert.Equal(new[] { 1, 2 }, new[] { life.GetComponentsInChildren<Fire>().Length, Object.FindObjectsOfType<Fire>().Length });
        // After 0.5 s more, past lifeTime 0.3, no fire remains.
        Host.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<Fire>());
        molotov.WeaponAmmo = -1;
        molotov.SingleAttack(1);
        int reloads = 0;
        molotov.OnReloading += () => reloads++;
        molotov.itemMesh = new GameObject("Mesh");
        // With ammo at -1, a held attack reloads exactly once and throws no bottle.
        molotov.StartAttack(1);
        Host.Step();
        molotov.StopAttack();
        Assert.True(reloads == 1 && !GameObject.Find("Bottle(Clone)"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HeavyBodyKillsEnemyIntoRagdollPlayerDeathOffersReplay()
    {
        Scenes.Ground();
        var menu = Scenes.Menus();
        var player = Scenes.Hero("good", Vector3.right * 9).GetComponent<CharLife>();
        var life = Enemy(Vector3.zero);
        var enemy = life.gameObject;
        enemy.transform.parent = new GameObject("Quest").transform;
        life.money = Host.Prefab("Money").transform;
        // The bone starts as a kinematic body with its collider disabled, the state the ragdoll
        // switch is expected to flip.
        enemy.AddComponent<RagdollEnabler>();
        var bone = Scenes.Child("Bone", enemy);
        bone.AddComponent<Rigidbody>().isKinematic = true;
        bone.AddComponent<BoxCollider>().enabled = false;
        float reported = 1;
        // Records the health value passed to OnHealthChanged, to check it matches the stored one.
        life.OnHealthChanged += (lifes, max) => reported = lifes;
        var pebble = new GameObject("Pebble").AddComponent<BoxCollider>().gameObject;
        // A light box moving at 2 units per second leaves the enemy at full health, which sets the
        // baseline for the car hit.
        pebble.AddComponent<Rigidbody>().velocity = Vector3.forward * 2;
        Host.Step();
        Assert.Equal(10f, life.lifes);

        // A car driven at 12 units per second into the enemy from 2.4 behind kills it. Health
        // reads -2 both in the field and in the event.
        Scenes.Car(new Vector3(0, 0, -2.4f)).GetComponent<Rigidbody>().velocity = Vector3.forward * 12;
        Host.Step();
        Assert.Equal(new[] { -2f, -2f }, new[] { life.lifes, reported });
        // Death disables the collider and Animator and removes the AI, controller and Rigidbody.
        // The bone becomes non-kinematic with its collider on, and one Money copy drops.
        Assert.False(enemy.GetComponent<Collider>().enabled || enemy.GetComponent<Animator>().enabled
            || enemy.GetComponent<AIChar>() || enemy.GetComponent<ThirdPersonCharacter>() || enemy.GetComponent<Rigidbody>());
        Assert.True(!bone.GetComponent<Rigidbody>().isKinematic && bone.GetComponent<Collider>().enabled);
        Assert.Equal(1, Count("Money"));
        // The body still exists at 9.8 s and is gone by 10 s.
        Host.Run(9.8f);
        Assert.True(enemy);
        Host.Run(0.2f);
        Assert.False(enemy);

        // With Max_health at 2, 20 damage kills the player and shows the end panel instead of the
        // user panel. Replay then leaves the player at 200.
        CharParameters.inst.Max_health = 2;
        player.SetDamage(20);
        Assert.True(menu.endPanel.activeSelf && !menu.userPanel.activeSelf);
        menu.replayButton.onClick.Invoke();
        Assert.Equal(200f, player.lifes);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void InventoryCyclesOwnedWeaponsAndSharesBullets()
    {
        // WeaponAsset.Instance is cached, so it is destroyed and a step is run before a fresh
        // asset is registered.
        Object.Destroy(WeaponAsset.Instance); // cached across tests
        Host.Step();
        var asset = ScriptableObject.CreateInstance<WeaponAsset>();
        Resources.Add("WeaponAsset", asset);
        // Registers one weapon per ID from 0 through molotov. List index i holds ID i.
        for (int i = 0; i <= (int)ID.molotov; i++)
        {
            asset.weapons.Add(Host.Prefab("Weapon").AddComponent<Weapon>());
            asset.weapons[i].weaponID = (ID)i;
        }
        SelectCharacter.Instance.CurrentCharacter = "evil";
        Scenes.Hero("good", Vector3.zero);
        var inventory = Scenes.Hero("evil", Vector3.zero).GetComponent<Inventory>();
        CharParameters good = CharParameters.instGood, evil = CharParameters.instEvil;
        // The good hero owns an AK47, but the current character is evil, so the cycle below must
        // follow only evil's knife, DEgal and molotov.
        good.InventarAk47 = good.InventarKnife = 1;
        evil.InventarKnife = evil.InventarDEgal = 1;
        evil.InventarMolotov = 3;

        var seen = new ID[5];
        for (int i = 1; i < seen.Length; i++) seen[i] = inventory.NextWeapon(seen[i - 1]).weaponID;
        // Starting from noWeapon, the cycle goes knife, pistol, molotov and wraps back to
        // noWeapon. So DEgal shows up as the pistol.
        Assert.Equal(new[] { ID.noWeapon, ID.knife, ID.pistol, ID.molotov, ID.noWeapon }, seen);

        inventory.AddBullets(ID.pistol, 5);
        // Adding 5 pistol rounds reaches both characters' counts, so bullets are shared.
        Assert.Equal(new[] { 5, 5 }, new[] { good.InventarPatronsPistol, evil.InventarPatronsPistol });
        Object.Destroy(good.gameObject);
        Host.Step();
        // Destroying the good parameters writes their count to PlayerPrefs under the hero-prefixed
        // key.
        Assert.Equal(5, PlayerPrefs.GetInt("goodInventarPatronsPistol"));
        evil.InventarPatronsPistol = 4;
        // Taking returns at most what is held. Asking 9 of 4 pistol rounds gives 4, asking 2 of 3
        // molotovs gives 2, and the knife gives 0.
        Assert.Equal(new[] { 4, 2, 0 }, new[] { inventory.TakeBullets(ID.pistol, 9), inventory.TakeBullets(ID.molotov, 2), inventory.TakeBullets(ID.knife, 9) });
        inventory.gameObject.AddComponent<AIChar>();
        // Once the holder has an AIChar, the full 9 rounds asked for are returned.
        Assert.Equal(9, inventory.TakeBullets(ID.pistol, 9));
        // The rocket gun comes back as list entry 5.
        Assert.Same(asset.weapons[5], inventory.GiveWeapon(ID.rocketgun));
        Assert.Empty(Host.Exceptions);
    }
}
