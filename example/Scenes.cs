/*
 * Builds the Menu and Game scenes and the dialog window prefab in code, and registers them with
 * SceneManager and Resources, so loading a scene by name runs the matching builder. Menu holds the
 * main menu and the hero selection manager. Game holds the street, both heroes, the quest system
 * with one find-item quest, and a car. Most objects are made inactive by Off, filled in, then
 * switched on, because their scripts' Awake reads fields such as CharParameters.hero that must
 * already be set. Positions line up for one walk: the hero starts at the origin, the quest item is
 * 5 units ahead on z and the car is at 14.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Builds in code what the game's scenes and prefabs hold, with the game's own classes. Objects
/// whose scripts read their settings in Awake or OnEnable are built switched off and switched on
/// once set, as the engine loads a scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first LoadScene, since a scene name not registered here fails when the
    /// load runs.
    /// </summary>
    public static void Register()
    {
        SceneManager.Add("Menu", Menu);
        SceneManager.Add("Game", Game);
        Resources.Add("GTADialogWindow", DialogWindowPrefab());
    }

    public static void Menu()
    {
        new GameObject("MainMenu").AddComponent<MainMenu>();
        // Built inactive, so its script wakes with the three windows already assigned.
        var go = Off("ManagerSelectCharacter");
        go.AddComponent<Canvas>();
        var manager = go.AddComponent<ManagerSelectCharacter>();
        manager.SelectCharWindow = Window("SelectCharWindow", go);
        manager.CharacterStatsWindow = Window("CharacterStatsWindow", go);
        manager.CharacterShopWindow = Window("CharacterShopWindow", go);
        go.SetActive(true);
    }

    public static void Game()
    {
        Street();
        // Street has already added the good hero, so both heroes exist, and each
        // CharParameters.Awake keeps only the one matching SelectCharacter.
        Hero("evil", Vector3.zero);
        var quests = Off("GTAQuestSystem");
        // The quest list is set while the object is inactive, so it is in place when the object's
        // scripts wake.
        quests.AddComponent<GTAQuestSystem>().quests = new[] { FindItemQuest(new Vector3(0, 0, 5)) };
        quests.AddComponent<JobsGenerator>();
        quests.SetActive(true);
        Car(new Vector3(0, 0, 14));
    }

    /// <summary>The ground, the main camera, the menus and achievements, the good hero and the car enter button.</summary>
    public static GameObject Street()
    {
        Ground();
        MainCamera();
        Menus();
        new GameObject("Dostizhenia").AddComponent<Dostizhenia>();
        var hero = Hero("good", Vector3.zero);
        var enter = new GameObject("EnterCarButton");
        enter.AddComponent<Button>();
        enter.AddComponent<CarEnterBtn>();
        return hero;
    }

    public static GameObject Ground()
    {
        var go = new GameObject("Ground");
        // The box is 1 unit thick and centred at y -0.5, so its top face lies at y 0, where the
        // heroes and the car stand.
        go.transform.position = new Vector3(0, -0.5f, 0);
        go.AddComponent<BoxCollider>().size = new Vector3(2000, 1, 2000);
        return go;
    }

    /// <summary>The main camera, following the hero; its car-following parts start switched off.</summary>
    public static Camera MainCamera()
    {
        var go = Off("Main Camera");
        // The tag lets Camera.main find this camera, and CarEnterBtn reaches the car-follow parts
        // through Camera.main.
        go.tag = "MainCamera";
        var camera = go.AddComponent<Camera>();
        go.AddComponent<CameraFollowChar>();
        // These stay disabled until CarEnterBtn enables both when the hero gets into a car.
        go.AddComponent<CameraFollowCar>().enabled = false;
        go.AddComponent<RCC_Camera>().enabled = false;
        go.SetActive(true);
        return camera;
    }

    /// <summary>GameMenu with its user and end panels, the quest panel and the music.</summary>
    public static GameMenu Menus()
    {
        var go = Off("GameMenu");
        var menu = go.AddComponent<GameMenu>();
        menu.userPanel = Child("UserPanel", go);
        Child("Controls", menu.userPanel);
        menu.endPanel = Child("EndPanel", go);
        // Hidden until GameMenu.OnEnd shows it.
        menu.endPanel.SetActive(false);
        // GameMenu.Start wires a listener to this button, so it must exist before the menu starts.
        menu.replayButton = Child("Replay", menu.endPanel).AddComponent<Button>();
        go.SetActive(true);
        new GameObject("QuestPanel");
        new GameObject("MMusic").AddComponent<AudioSource>().Play();
        return menu;
    }

    /// <summary>A hero, "good" or "evil"; CharParameters switches off the one not chosen.</summary>
    public static GameObject Hero(string hero, Vector3 position)
    {
        var go = Off(hero + "Hero");
        go.transform.position = position;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<Animator>();
        // The hero name is set before activation because CharParameters.Awake reads it at
        // SetActive(true); if it were not set, the hero would stay good.
        go.AddComponent<CharParameters>().hero = hero;
        go.AddComponent<CharLife>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<ThirdPersonUserControl>();
        go.AddComponent<AlternativeUIController>();
        go.AddComponent<CarDetecting>();
        go.AddComponent<Inventory>();
        go.SetActive(true);
        return go;
    }

    /// <summary>A quest prefab whose FindItemJob item lies at the given place.</summary>
    public static BaseQuest FindItemQuest(Vector3 itemPosition)
    {
        var quest = Host.Prefab("FindTheBottles").AddComponent<BaseQuest>();
        quest.name = "Find the bottles";
        quest.descr = "Someone left a crate of bottles down the street. Bring them in.";
        quest.gold = 50;
        quest.xp = 100;
        var item = PrefabChild<FindItemJob>("Crate", quest.gameObject);
        item.typeItem = FindItemJob.TYPE_ITEM.MOLOTOV;
        item.transform.position = itemPosition;
        // This trigger is 2 units on each side and centred 1 unit up, so it spans y 0 to 2 and
        // reaches 1 unit each way around the item.
        var trigger = item.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.center = Vector3.up;
        trigger.size = new Vector3(2, 2, 2);
        return quest;
    }

    public static GameObject Car(Vector3 position)
    {
        var go = Off("Car");
        go.transform.position = position;
        go.AddComponent<Rigidbody>().mass = 1000;
        var box = go.AddComponent<BoxCollider>();
        // A centre of 0.75 with a height of 1.5 puts the bottom of the box at the car's origin, on
        // the ground's top face.
        box.center = new Vector3(0, 0.75f, 0);
        box.size = new Vector3(2, 1.5f, 4);
        go.AddComponent<RCC_CarControllerV3>();
        go.SetActive(true);
        return go;
    }

    public static GameObject DialogWindowPrefab()
    {
        // Built once when Register runs and handed out through Resources under the same name.
        var go = Host.Prefab("GTADialogWindow");
        go.AddComponent<Canvas>();
        var window = go.AddComponent<GTADialogWindow>();
        window.acceptButton = PrefabChild<Button>("Accept", go);
        window.discardButton = PrefabChild<Button>("Discard", go);
        window.expText = PrefabChild<Text>("Exp", go);
        window.goldText = PrefabChild<Text>("Gold", go);
        window.titleText = PrefabChild<Text>("Title", go);
        window.descrText = PrefabChild<Text>("Descr", go);
        return go;
    }

    /// <summary>
    /// The object is switched off at once, so no script added to it wakes until SetActive(true) is
    /// called.
    /// </summary>
    public static GameObject Off(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Unlike Off, the child keeps its own active flag on and follows its parent's state.
    /// </summary>
    public static GameObject Child(string name, GameObject parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Parents a Host.Prefab object under the given one and returns the new component, so a
    /// prefab's fields can point at its parts.
    /// </summary>
    public static T PrefabChild<T>(string name, GameObject parent) where T : Component
    {
        var go = Host.Prefab(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The window is switched off on its own, so it stays hidden when its parent is switched on.
    /// </summary>
    static RectTransform Window(string name, GameObject parent)
    {
        var go = Child(name, parent);
        go.SetActive(false);
        return go.AddComponent<RectTransform>();
    }
}
