/*
 * Runs the game's components inside the stub engine and checks what they do. The tests build small
 * scenes from the Scenes factory and the local helpers below, and most of them advance the world
 * with Host.Step and Host.Run before asserting on the objects, panels, cameras, volumes and counts
 * that result. Input reaches the code through the stub hooks Input.SetMouseButton, Input.PressKey
 * and Input.acceleration, and taps through onClick.Invoke. Spawned cars, pedestrians and fountains
 * are counted by searching the scene for them.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class CityTests : World
{
    /// <summary>
    /// The entry button should show only while the character is active, the car stands still and no
    /// QuestMoveToPoint is on the car; a tap then moves the player into the car.
    /// </summary>
    [Fact]
    public void StandingCarOffersEntryAndATapDrivesIt()
    {
        Scenes.Ground();
        var cam = Scenes.MainCamera().transform;
        Scenes.Hero("good", Vector3.zero);
        var car = Scenes.Car(new Vector3(0, 0, 3));
        var body = car.GetComponent<Rigidbody>();
        var button = new GameObject("EnterCarButton");
        button.AddComponent<Button>();
        button.AddComponent<CarEnterBtn>();
        // With the character object switched off, the step and the tap below change nothing: the
        // button stays up and the character camera stays on.
        CharParameters.inst.gameObject.SetActive(false);
        Host.Step();
        button.GetComponent<Button>().onClick.Invoke();
        Assert.True(button.activeSelf && CameraFollowChar.inst.enabled);
        CharParameters.inst.gameObject.SetActive(true);
        Host.Step(); Assert.True(button.activeSelf);
        // A speed of 3 along x hides the button at the next step.
        body.velocity = Vector3.right * 3;
        Host.Step(); Assert.False(button.activeSelf);
        body.velocity = Vector3.zero;
        // A QuestMoveToPoint on the car also hides the button; the component is set to be
        // destroyed after 0.03.
        Object.Destroy(car.AddComponent<QuestMoveToPoint>(), 0.03f);
        Host.Step(); Assert.False(button.activeSelf);

        button.GetComponent<Button>().onClick.Invoke();
        // The car is already moving when the run starts, so the camera is checked against the
        // car's final position plus (0, 3.2, -8), within a distance of 1.
        body.velocity = Vector3.forward * 5;
        Host.Run(3);
        Assert.False(CharParameters.inst.gameObject.activeSelf);
        Near(car.transform.position + new Vector3(0, 3.2f, -8), cam.position, 1);
        Assert.Same(car.transform, cam.GetComponent<RCC_Camera>().playerCar);
        Assert.True(car.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    [Fact]
    public void ParkedCarsFillFreeUnseenPointsAndGoWhenFar()
    {
        Scenes.Ground();
        var cam = Cam(Vector3.up * 2);
        Box("Wall", new Vector3(3, 1, 5), new Vector3(1, 2, 1));
        Body(new GameObject("Parked"), new Vector3(-30, 0, -20));
        // The prefab has its engine running and control switched on, so the check in the loop
        // below shows that spawned cars get both turned off.
        var prefab = Body(Host.Prefab("ParkedCar"), Vector3.zero).AddComponent<RCC_CarControllerV3>();
        prefab.engineRunning = prefab.canControl = true;
        var gen = new GameObject("Generator").AddComponent<EmptyCarsGenerator>();
        gen.prefabs = new[] { prefab.transform };
        // With a limit of 2, only two of the four good points fill at first; raising the limit to
        // 4 fills the other two.
        gen.limit = 2;
        // Yes: behind a wall, behind, far in view; no: near in plain view, past spawnDistance, by a body.
        var good = new[] { At(gen, 6, 1, 10), At(gen, 0, 1, -20), At(gen, 0, 1, -40), At(gen, 0, 1, 60) };
        At(gen, 0, 1, 10); At(gen, 0, 1, -100); At(gen, -30, 1, -20);
        Host.Step(); gen.StartGenerate();
        Host.Run(10); Assert.Equal(2, Cars().Length);
        gen.limit = 4;
        Host.Run(10); Assert.Equal(4, Cars().Length);
        // Both lists are sorted by z, so the good points at z -40, -20, 10 and 60 pair with the
        // cars in that order, and each car must sit one unit under its point.
        foreach (var (p, c) in good.OrderBy(p => p.position.z).Zip(Cars().OrderBy(c => c.transform.position.z)))
        {
            Near(p.position - Vector3.up, c.transform.position);
            Assert.False(c.engineRunning || c.canControl);
        }

        // From z 300 every car is far away, so all of them go within a run of 1; after
        // StopGenerate none come back, even with the camera returned.
        cam.position = new Vector3(0, 2, 300);
        Host.Run(1); Assert.Empty(Cars());
        gen.StopGenerate();
        cam.position = Vector3.up * 2;
        Host.Run(2); Assert.Empty(Cars());
    }

    [Fact]
    public void WaterSinksTheDrivenCarAndKillsACharacter()
    {
        Scenes.Ground();
        Scenes.MainCamera();
        var menu = Scenes.Menus();
        var hero = Scenes.Hero("good", new Vector3(20, 0, 0));
        new GameObject("Ads").AddComponent<AdsManager>();
        var text = new GameObject("DeathText").AddComponent<Text>();
        var restart = new GameObject("RestartButtonDeath");
        Behaviour[] shown = { text, restart.AddComponent<Image>(), restart.AddComponent<Button>() };
        foreach (var b in shown) b.enabled = false;
        var water = Box("Water", new Vector3(0, 0, 10), new Vector3(10, 2, 4));
        water.isTrigger = true;
        water.gameObject.AddComponent<WaterKill>();
        var car = Scenes.Car(Vector3.zero);
        car.AddComponent<CarUserControl>();
        // At 10 per unit of time the car would reach z 10 within the run, inside the trigger box,
        // which spans z 8 to 12 and x -5 to 5.
        car.GetComponent<Rigidbody>().velocity = Vector3.forward * 10;
        Host.Run(1);
        Assert.All(shown, b => Assert.True(b.enabled));
        Assert.Equal("You Are Dead", text.text);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal(1, AdsManager.Instance.InterstitialsShown);
        Assert.True(CameraFollowCar.Inst.enabled && !CameraFollowChar.inst.enabled);
        Assert.Same(car.GetComponent<Rigidbody>(), CameraFollowCar.Inst.target);
        Assert.False(menu.userPanel.activeSelf);

        // (4, 0, 10) lies inside the water box, so the hero is now killed in turn.
        hero.transform.position = new Vector3(4, 0, 10);
        Host.Run(0.5f);
        Assert.True(hero.GetComponent<CharLife>().lifes <= 0);
        Assert.True(menu.endPanel.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PedestriansSpawnOneATickInTheRingAndGoBeyondIt()
    {
        Scenes.Ground();
        var cam = Cam(Vector3.up * 2);
        var marks = new GameObject("Pedestrians").transform;
        // Too near, too far, by a body, then six free ring marks.
        foreach (var (x, z) in new[] { (0, 10), (0, 60), (0, 40), (0, 30), (10, 30), (20, 30), (-10, 30), (-20, 30), (0, -30) })
            At(marks, x, 1, z);
        Body(new GameObject("Busy"), new Vector3(0, 0, 40));
        marks.gameObject.AddComponent<Peshehodes>().chars_prefs = new[] { Body(Host.Prefab("Ped"), Vector3.zero).transform };
        // Steps one at a time, up to 100 steps, until the first pedestrian appears, so the timing
        // checks below count from that spawn.
        for (int i = 0; i < 100 && Peds().Length == 0; i++) Host.Step();
        Assert.Single(Peds());
        // The second pedestrian must arrive between 1.2 and 1.4 after the first.
        Host.Run(1.2f); Assert.Single(Peds());
        Host.Run(0.2f); Assert.Equal(2, Peds().Length);
        // Five in all, even though six ring marks are free.
        Host.Run(10); Assert.Equal(5, Peds().Length);
        // The free marks lie from 30 to about 36.1 from the camera at (0, 2, 0); for example, (20,
        // 1, 30) gives the square root of 400 + 1 + 900. The pedestrians end at height 0, one unit
        // under their marks.
        Assert.All(Peds(), p => Assert.True(Vector3.Distance(p.position, cam.position) is > 25 and < 50 && Mathf.Abs(p.position.y) < 1e-3f));
        // At z -200 every pedestrian is well beyond 50 from the camera, and all must be gone
        // within 1.4.
        cam.position = new Vector3(0, 2, -200);
        Host.Run(1.4f); Assert.Empty(Peds());
    }

    [Fact]
    public void TreeBlocksShowOnlyNearTheCamera()
    {
        QualitySettings.lodBias = 1;
        var cam = Cam(Vector3.zero);
        var lod = new GameObject("Trees").transform;
        // near and near2 lie close together, while far lies far off; TreesLod regroups the points,
        // so after the run near and near2 end under one parent and far under another.
        Transform near = At(lod, 10, 0, 10), near2 = At(lod, 50, 0, 50), far = At(lod, 900, 0, 900);
        lod.gameObject.AddComponent<TreesLod>();
        Host.Run(2);
        Assert.True(near.parent == near2.parent && near.parent != far.parent);
        Assert.True(near.gameObject.activeInHierarchy && !far.gameObject.activeInHierarchy);
        cam.position = far.position;
        Host.Run(2);
        Assert.True(!near.gameObject.activeInHierarchy && far.gameObject.activeInHierarchy);
    }

    [Fact]
    public void CarBreaksHydrantWhoseFountainPushesUp()
    {
        Scenes.Ground();
        var fountain = Host.Prefab("Fountain").AddComponent<FontanForce>();
        // The hydrant's unit box spans z 4.5 to 5.5. Its FixedJoint makes the stub physics leave
        // it in place until the joint is removed.
        var hydrant = Box("Hydrant", new Vector3(0, 0.5f, 5), Vector3.one).gameObject;
        hydrant.AddComponent<Rigidbody>();
        hydrant.AddComponent<FixedJoint>().breakForce = 1000;
        hydrant.AddComponent<Gidrant>().fontan = fountain.transform;
        // In the stub, the joint breaks when the car's mass times the closing speed of 20 passes
        // 1000, that is, for any car mass above 50.
        Scenes.Car(new Vector3(0, 0, -5)).GetComponent<Rigidbody>().velocity = Vector3.forward * 20;
        // No FontanForce is in the scene before the hit; the prefab itself is not found.
        Host.Run(0.2f); Assert.Null(Object.FindObjectOfType<FontanForce>());
        Host.Run(0.8f);
        Assert.Null(hydrant.GetComponent<FixedJoint>());
        // Exactly one fountain appears at the hydrant's spot, on the ground under the centre of
        // the box.
        Near(new Vector3(0, 0, 5), Assert.Single(Object.FindObjectsOfType<FontanForce>()).transform.position);

        // The crate's box spans y 1.2 to 2.2 above the fountain; after a single step it must be
        // rising faster than 5, so the push outweighs gravity.
        var crate = Body(new GameObject("Crate"), new Vector3(0, 1.2f, 5)).GetComponent<Rigidbody>();
        Host.Step(); Assert.True(crate.velocity.y > 5);
    }

    [Fact]
    public void WaypointNextIsALinkAndCloneAddsALinkedCopy()
    {
        var route = new GameObject("Route");
        var ways = new[] { "A", "B", "C" }.Select(n => Scenes.Child(n, route).AddComponent<CarWayPoint>()).ToArray();
        var a = ways[0];
        a.list_otm.AddRange(ways.Skip(1));
        // GetNext is called 20 times, and every result must be one of the two links, never A
        // itself.
        for (int i = 0; i < 20; i++) Assert.Contains(a.GetNext(), ways.Skip(1));

        // CloneWaypoint is private, so it is called through reflection.
        typeof(CarWayPoint).GetMethod("CloneWaypoint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(a, null);
        // The copy is the third link, after B and C.
        var copy = a.list_otm[2];
        Assert.Equal(new[] { ways[1], ways[2], copy }, a.list_otm);
        Assert.Empty(copy.list_otm);
        Assert.Same(route.transform, copy.transform.parent);
    }

    [Fact]
    public void EffectsTurnFlickerScrollPlayAndFade()
    {
        var go = Scenes.Off("Effects");
        var light = go.AddComponent<Light>();
        light.intensity = 2;
        go.AddComponent<LightFlicker>();
        go.AddComponent<CranRotate>();
        var shared = new Material();
        go.AddComponent<MaterialMove>().arrow = shared;
        var own = go.AddComponent<MeshRenderer>();
        own.sharedMaterial = new Material();
        go.AddComponent<MoveYhisMaterial>();
        var anim = go.AddComponent<Animation>();
        var clips = new[] { new AnimationClip { length = 0.5f }, new AnimationClip { length = 0.5f } };
        go.AddComponent<AnimationListAutoPlay>().animations = clips;
        var mixer = new AudioMixer();
        var music = go.AddComponent<MusicGenerator>();
        music.action = new AudioMixerGroup { audioMixer = mixer };
        // Every component and field is set before the object is switched on.
        go.SetActive(true);

        Host.Step(); Assert.Same(clips[0], anim.clip);
        var seen = Enumerable.Range(0, 30).Select(_ => { Host.Step(); return light.intensity; }).ToArray();
        Assert.All(seen, v => Assert.InRange(v, 1.5f, 2));
        Assert.True(seen.Min() < 2);
        var scrolled = new[] { shared, own.material };
        // Assert.Equal with a precision of 1 rounds both sides to one decimal, so this only checks
        // that each offset, for the shared and the own material alike, is about 0.6.
        Assert.All(scrolled, m => Assert.Equal(0.62f, m.mainTextureOffset.y, 1));
        // After one more unit, the two 0.5 clips add up to the full run: the second clip is
        // current and nothing is playing.
        Host.Run(1);
        Assert.All(scrolled, m => Assert.InRange(m.mainTextureOffset.y, 0, 0.7f));
        Assert.True(anim.clip == clips[1] && !anim.isPlaying);
        Assert.NotEqual(0, go.transform.rotation.y);

        // The mixer's volumes are read by name. Without action, NoActionVolume is at 0 or more and
        // ActionVolume at -80; a Space press swaps them within 21, and Set(0) swaps them back.
        Host.Run(10);
        Assert.True(Volume(mixer, "NoActionVolume") >= 0 && Volume(mixer, "ActionVolume") == -80);
        Input.PressKey(KeyCode.Space);
        Host.Run(21);
        Assert.True(Volume(mixer, "ActionVolume") >= 0 && Volume(mixer, "NoActionVolume") <= -80);
        music.Set(0);
        Host.Run(21);
        Assert.True(Volume(mixer, "NoActionVolume") >= 0 && Volume(mixer, "ActionVolume") <= -80);
    }

    [Fact]
    public void ControlsWalkHoldFeetAndSeatTheItem()
    {
        Cam(Vector3.zero);
        var walker = new GameObject("Walker");
        walker.AddComponent<Rigidbody>().useGravity = false;
        walker.AddComponent<ThirdPersonCharacter>();
        walker.AddComponent<AlternativeUIController>();
        // Holding button 0 with a 0.2 tilt must move the walker 2 along z and nothing along x in
        // 1; released with a 0.5 tilt, it must move 1 along x and nothing further along z.
        Input.SetMouseButton(0, true);
        Input.acceleration = Vector3.right * 0.2f;
        Host.Run(1); Near(new Vector3(0, 0, 2), walker.transform.position);
        Input.acceleration = Vector3.right * 0.5f;
        Input.SetMouseButton(0, false);
        Host.Run(1); Near(new Vector3(1, 0, 2), walker.transform.position);

        Scenes.Ground();
        var man = new GameObject("Man").transform;
        man.position = new Vector3(30, 0.1f, 0);
        man.gameObject.AddComponent<Animator>();
        foreach (var x in new[] { 29.8f, 30.2f }) At(man, x, 0.1f, 0).gameObject.AddComponent<FootPlacementData>();
        var body = man.gameObject.AddComponent<DZCharController>().GetComponent<Rigidbody>();
        // The capsule's local box is 1 by 2 by 1; raised by one unit, it spans upward from the
        // man's position, from 0.1 to 2.1.
        man.GetComponent<CapsuleCollider>().center = Vector3.up;
        Host.Run(0.5f);
        Assert.False(body.useGravity);
        Assert.Equal(0.1f, man.position.y, 4);
        man.position = new Vector3(30, -0.1f, 0);
        Host.Run(0.5f);
        Assert.False(body.useGravity);
        Assert.Equal(-0.05f, man.position.y, 2);
        // Lifting one foot a unit above the body must turn gravity on, and the man then starts to
        // fall.
        man.GetChild(1).localPosition = Vector3.up;
        man.position = new Vector3(30, 0.1f, 0);
        Host.Run(0.1f); Assert.True(body.useGravity && man.position.y < 0.1f);

        var item = new GameObject("Gun").AddComponent<ItemInHand>();
        // The hand point lies at (31, 1, 0) under the man; after one step the item must sit under
        // that point, at its origin.
        item.parentTransform = At(man, 31, 1, 0);
        Host.Step();
        Assert.True(item.transform.parent == item.parentTransform && item.transform.localPosition == Vector3.zero);
    }

    /// <summary>
    /// Passes when the two points are less than within apart, 0.01 by default.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) => Assert.True(Vector3.Distance(expected, actual) < within);

    /// <summary>
    /// Reads a mixer value by name and ignores whether GetFloat found it.
    /// </summary>
    static float Volume(AudioMixer mixer, string name) { mixer.GetFloat(name, out var v); return v; }

    static RCC_CarControllerV3[] Cars() => Object.FindObjectsOfType<RCC_CarControllerV3>();

    /// <summary>
    /// Spawned pedestrians are told apart by the name their clones get.
    /// </summary>
    static Transform[] Peds() => Object.FindObjectsOfType<Transform>().Where(t => t.name == "Ped(Clone)").ToArray();

    static Transform Cam(Vector3 at)
    {
        // Tagged MainCamera, so code that looks up the main camera finds this one.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform;
        cam.position = at;
        return cam;
    }

    static Transform At(Component parent, float x, float y, float z)
    {
        // The point becomes a child of the parent's object and is then moved to the given world
        // position.
        var t = Scenes.Child("Point", parent.gameObject).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    static BoxCollider Box(string name, Vector3 at, Vector3 size)
    {
        // A box with no Rigidbody, which the stub physics treats as a static solid unless it is
        // made a trigger.
        var box = new GameObject(name).AddComponent<BoxCollider>();
        box.transform.position = at;
        box.size = size;
        return box;
    }

    static GameObject Body(GameObject go, Vector3 at)
    {
        go.transform.position = at;
        go.AddComponent<Rigidbody>();
        // The unit box is raised half a unit, so at scale 1 its bottom face is at the object's
        // position: a body at y 0 spans 0 to 1.
        go.AddComponent<BoxCollider>().center = Vector3.up / 2;
        return go;
    }
}
