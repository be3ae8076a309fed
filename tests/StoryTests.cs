/*
 * End-to-end xUnit tests for the game's quests, story cutscenes and comic, built on scenes from
 * Scenes and driven through simulated time and input by Host. Each test builds a quest or story
 * object, accepts it through the quest dialog with Accept, then advances frames with Host.Run,
 * Host.Step or a held touch and checks outcomes. The static result field holds the outcome
 * reported by GTAQuestSystem.OnQuestCompleted. It is reset for each test instance, and Dispose
 * fails any test that logged exceptions in Host.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class StoryTests : World, System.IDisposable
{
    /// <summary>
    /// Null means the quest has neither completed nor failed yet; Done sets true on success and
    /// false on failure.
    /// </summary>
    static bool? result;
    static void Done(bool success) { result = success; }

    public StoryTests()
    {
        result = null;
        // Removing before adding keeps the static Done in the static event at most once, however
        // many test instances are built.
        GTAQuestSystem.OnQuestCompleted -= Done;
        GTAQuestSystem.OnQuestCompleted += Done;
    }

    // Every job here must run cleanly.
    public void Dispose()
    {
        // Runs after every test, so an exception logged during the run fails the test even when
        // its own assertions passed.
        Assert.Empty(Host.Exceptions);
    }

    // The quest system offers the quest after the interval; the player accepts it in the dialog.
    static GTAQuestSystem Accept(BaseQuest quest, float interval = 0)
    {
        var go = Scenes.Off("GTAQuestSystem");
        // Quests and the interval are set before SetActive(true), so the component sees them when
        // the object becomes active.
        var system = go.AddComponent<GTAQuestSystem>();
        system.quests = new[] { quest };
        system.questInterval = interval;
        go.AddComponent<JobsGenerator>();
        go.SetActive(true);
        // Waits past the offer time, for example 2.06 s for an interval of 2, so the dialog exists
        // when it is looked up; if it were missing, FindObjectOfType would return null and the
        // click would throw.
        Host.Run(interval + 0.06f);
        Object.FindObjectOfType<GTADialogWindow>().acceptButton.onClick.Invoke();
        // Returned so a caller can still set fields such as randomQuests after acceptance.
        return system;
    }

    static T Job<T>(Vector3 at, out BaseQuest quest) where T : Component
    {
        quest = Host.Prefab("Quest").AddComponent<BaseQuest>();
        // The job component sits on a child of the quest object, not on the quest itself.
        var job = Scenes.PrefabChild<T>("Job", quest.gameObject);
        job.transform.position = at;
        return job;
    }

    static BoxCollider Trigger(Component c, float size = 2)
    {
        var box = c.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // With the centre one unit up and the default size 2, the box spans y 0 to 2 and one unit
        // each way in x and z around the object's position.
        box.center = Vector3.up;
        box.size = Vector3.one * size;
        return box;
    }

    // The player holds a finger on the screen (the hero walks forward), then lifts it.
    static void Hold(float seconds)
    {
        Input.SetMouseButton(0, true);
        Host.Run(seconds);
        Input.SetMouseButton(0, false);
        // One more frame lets the game process the release.
        Host.Step();
    }

    // The hero stands by a car; the player taps the enter button that shows.
    static void GetIn()
    {
        Host.Run(0.1f);
        Object.FindObjectOfType<CarEnterBtn>().GetComponent<Button>().onClick.Invoke();
    }

    /// <summary>
    /// Reads private instance fields of FlameObject; an unknown name yields null, and SetValue on
    /// it throws.
    /// </summary>
    static FieldInfo Field(string name) => typeof(FlameObject).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

    [Fact]
    public void TimedQuestFailsAndIsOfferedAgain()
    {
        Scenes.Street();
        // The target is 40 units away and the hero never walks here, so only the 5 s timer can end
        // the quest.
        var quest = Scenes.FindItemQuest(new Vector3(0, 0, 40));
        quest.time = 5;
        Accept(quest, 2);
        Host.Run(4.9f);
        Assert.Null(result);
        // At 5.1 s after acceptance the 5 s limit has passed and the quest reports failure with no
        // gold and no current quest saved.
        Host.Run(0.2f);
        Assert.False(result);
        Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("CurQuest") });
        // With an interval of 2, no offer has appeared 1.9 s after the failure, but one has by 2.1
        // s.
        Host.Run(1.9f);
        Assert.Null(Object.FindObjectOfType<GTADialogWindow>());
        Host.Run(0.2f);
        Assert.Equal("Find the bottles", Object.FindObjectOfType<GTADialogWindow>().titleText.text);
    }

    [Fact]
    public void CompletedQuestPaysLaysItsComicAndRandomQuestsFollow()
    {
        Scenes.Street();
        var quest = Scenes.FindItemQuest(new Vector3(0, 0, 4));
        var comic = Host.Prefab("Comic").AddComponent<RectTransform>();
        // Non-zero offsets, so the zero offsets checked later show they were reset when the comic
        // was placed.
        comic.offsetMin = comic.offsetMax = new Vector2(1, 1);
        quest.endingComix = comic;
        var random = Scenes.FindItemQuest(Vector3.zero);
        random.name = "Random";
        // Random quests are set after acceptance; the one offered about a second after completion
        // must come from this list.
        Accept(quest, 1).randomQuests = new[] { random };
        // Three seconds of walking carry the hero to the item 4 units ahead.
        Hold(3);
        Assert.True(result);
        Assert.Equal(new[] { 50, 100, 1 }, new[] { PlayerPrefs.GetInt("gold"), AchievementsManager.CurrentXP, PlayerPrefs.GetInt("quests") });
        // The comic is expected as the panel's second child, stretched to zero offsets.
        var laid = (RectTransform)GameMenu.Instance.userPanel.transform.GetChild(1);
        Assert.Equal(new[] { Vector2.zero, Vector2.zero }, new[] { laid.offsetMin, laid.offsetMax });
        Host.Run(1.1f);
        Assert.Equal("Random", Object.FindObjectOfType<GTADialogWindow>().titleText.text);
    }

    [Fact]
    public void HoldThePosCountsDownResetsOnLeavingAndCompletes()
    {
        var hero = Scenes.Street();
        var hold = Job<HoldThePos>(new Vector3(0, 0, 4), out var quest);
        hold.time = 3;
        Trigger(hold);
        Scenes.PrefabChild<TextMesh>("Countdown", quest.gameObject);
        Accept(quest);
        var text = Object.FindObjectOfType<TextMesh>();
        Hold(2);
        Assert.Equal("2", text.text);
        // The origin lies outside the zone, which spans z 3 to 5 around the job at z 4.
        hero.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal("", text.text);
        // Leaving restores the full 3 s instead of keeping the 2 s left.
        Assert.Equal(3, Object.FindObjectOfType<HoldThePos>().time);
        Hold(2);
        Host.Run(2);
        // Had the count resumed from 2, it would have finished during the last 4 s and this would
        // fail.
        Assert.Null(result);
        Host.Run(0.5f);
        Assert.True(result);
    }

    [Fact]
    public void FireBurnsResistanceThenHealthAndCompletes()
    {
        Scenes.Street();
        var flame = Job<FlameObject>(new Vector3(0, 0, 10), out var quest);
        flame.gameObject.AddComponent<BoxCollider>();
        Field("health").SetValue(flame, 50f);
        Field("maxFireResistance").SetValue(flame, 30f);
        Accept(quest);
        var fire = new GameObject("Fire").AddComponent<Fire>();
        fire.damage = fire.lifeTime = 10;
        // The Rigidbody comes with Fire itself, since none is added here.
        fire.GetComponent<Rigidbody>().isKinematic = true;
        fire.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        fire.transform.position = flame.transform.position;
        var burning = Object.FindObjectOfType<FlameObject>();
        Host.Run(0.08f);
        // After the first contact, resistance is already 0 but health is still 50.
        Assert.Equal(new object[] { 0f, 50f, null }, new object[] { burning.FireResistance, Field("health").GetValue(burning), result });
        Host.Step();
        // One hit of damage 10 takes health from 50 to 40, and the quest completes on that frame.
        Assert.Equal(new object[] { 40f, true }, new object[] { Field("health").GetValue(burning), result });
    }

    [Fact]
    public void KilledAttackerCompletesAndCounts()
    {
        var hero = Scenes.Street();
        var enemy = Job<AttakeOnPlayer>(new Vector3(0, 0, 8), out var quest).gameObject;
        foreach (var type in new[] { typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(AIChar), typeof(CharLife), typeof(ThirdPersonCharacter) })
            enemy.AddComponent(type);
        Accept(quest);
        Host.Step();
        var attacker = Object.FindObjectOfType<AIChar>();
        // Once active, the attacker targets the hero.
        Assert.Equal(hero.transform, attacker.target);
        attacker.GetComponent<CharLife>().SetDamage(10);
        // Two hits of 10 are expected to kill the attacker and complete the quest.
        attacker.GetComponent<CharLife>().SetDamage(10);
        Host.Step();
        Assert.True(result);
        Assert.Equal(new[] { 100, 1 }, new[] { AchievementsManager.CurrentXP, Dostizhenia.inst.KilledPeople });
    }

    [Fact]
    public void RaceIsLostToTheRivalAndWonAhead()
    {
        Assert.False(Race(0));
        // The world is rebuilt for the second race because the constructor ran only once; Race
        // clears result itself.
        Host.Reset();
        Scenes.Register();
        Assert.True(Race(15));
    }

    static bool? Race(float speed)
    {
        result = null;
        Scenes.Street();
        var mark = new GameObject("Mark").AddComponent<MiniMapMark>();
        var start = Job<QuestRaceStartPoint>(new Vector3(0, 0, 10), out var quest);
        Trigger(start, 4);
        start.gameObject.AddComponent<IndicateObjOnMap>();
        var finish = Scenes.PrefabChild<QuestRaceFinishPoint>("Finish", quest.gameObject);
        finish.transform.position = new Vector3(0, 0, 40);
        finish.start = start;
        start.finish_point = finish.transform;
        // Both the finish trigger and its map indicator start disabled; the race is expected to
        // enable the trigger once it starts.
        Trigger(finish, 4).enabled = false;
        finish.gameObject.AddComponent<IndicateObjOnMap>().enabled = false;
        var rival = Host.Prefab("Rival");
        rival.AddComponent<Rigidbody>();
        rival.AddComponent<BoxCollider>().center = Vector3.up / 2;
        rival.AddComponent<RCC_CarControllerV3>();
        start.enemieCarPref = rival.transform;
        Accept(quest);
        var car = Scenes.Car(new Vector3(0, 0, -3)).GetComponent<Rigidbody>();
        GetIn();
        car.velocity = Vector3.forward * 10;
        // One second at 10 units/s carries the car from z -3 toward the start box at z 10.
        Host.Run(1);
        var live = Object.FindObjectOfType<QuestRaceFinishPoint>();
        // Starting the race spawns the rival, driven by an AI controller.
        Assert.NotNull(Object.FindObjectOfType<RCC_AICarController>());
        // Once the race starts, the minimap mark points at the finish.
        Assert.Equal(live.transform, mark.target);
        Assert.True(live.GetComponent<Collider>().enabled);
        // A speed of 0 leaves the rival to reach z 40 first; 15 units/s covers 60 units in the 4 s
        // that follow, enough to win.
        car.velocity = Vector3.forward * speed;
        Host.Run(4);
        // Checked before returning, so an exception in the first race fails the test before the
        // world is reset.
        Assert.Empty(Host.Exceptions);
        return result;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeliveredCarMarksTheDropOffAndCompletes(bool indicated)
    {
        Scenes.Street();
        var mark = new GameObject("Mark").AddComponent<MiniMapMark>();
        var deliver = Job<SitInCar>(new Vector3(0, 0, -2), out var quest);
        foreach (var type in new[] { typeof(Rigidbody), typeof(BoxCollider), typeof(RCC_CarControllerV3) })
            deliver.gameObject.AddComponent(type);
        if (indicated) deliver.gameObject.AddComponent<IndicateObjOnMap>();
        deliver.GetComponent<BoxCollider>().center = Vector3.up / 2;
        // The job's own object is the car to deliver.
        deliver.carToDeliver = deliver.transform;
        deliver.nextPoint = Host.Prefab("DropOff").transform;
        deliver.nextPoint.SetParent(quest.transform);
        deliver.nextPoint.position = new Vector3(0, 0, 30);
        Accept(quest);
        var live = Object.FindObjectOfType<SitInCar>();
        Host.Step();
        // Without an indicator the mark gets no target; with one it points at the car before the
        // player enters.
        Assert.Equal(indicated ? live.transform : null, mark.target);
        GetIn();
        Host.Step();
        // Once the player is in the car, the mark moves to the drop-off.
        Assert.Equal(indicated ? live.nextPoint : null, mark.target);
        live.GetComponent<Rigidbody>().velocity = Vector3.forward * 10;
        Host.Run(2.6f);
        // Driving at 10 units/s toward the drop-off at z 30, completion must come between 2.6 s
        // and 3.0 s of driving.
        Assert.Null(result);
        Host.Run(0.4f);
        Assert.True(result);
    }

    [Fact]
    public void CinemaMessageViewCompletesOncePerLimit()
    {
        var hero = Scenes.Street();
        var message = Host.Prefab("UICinimaMessage").AddComponent<UICinimaMessage>();
        message.viewButton = Scenes.PrefabChild<Button>("View", message.gameObject);
        message.closeButton = Scenes.PrefabChild<Button>("Close", message.gameObject);
        // The message prefab is registered under this resource name so the cinema trigger can
        // create it.
        Resources.Add("UICinimaMessage", message.gameObject);
        var cinema = Scenes.Off("Cinema");
        cinema.transform.position = new Vector3(0, 0, 4);
        var trigger = cinema.AddComponent<CinimaTrigger>();
        Trigger(trigger);
        cinema.SetActive(true);
        Job<CinimaJob>(Vector3.zero, out var quest);
        Accept(quest);
        Hold(2);
        Object.FindObjectOfType<UICinimaMessage>().viewButton.onClick.Invoke();
        Host.Step();
        // Tapping View completes the quest and removes the message.
        Assert.True(result);
        Assert.Null(Object.FindObjectOfType<UICinimaMessage>());
        // Leaving and re-entering the zone must not bring the message back.
        hero.transform.position = Vector3.zero;
        Host.Step();
        Hold(2);
        Assert.Null(Object.FindObjectOfType<UICinimaMessage>());
    }

    static Transform Cutscene(float timeLife)
    {
        var cutscene = Host.Prefab("Cutscene").AddComponent<CatSceneLife>();
        cutscene.timeLife = timeLife;
        return cutscene.transform;
    }

    [Fact]
    public void StoryPlaysCutscenesAndStepsAndSavesAtThree()
    {
        var hero = Scenes.Street();
        new GameObject("Mark").AddComponent<MiniMapMark>();
        var first = Cutscene(2);
        Scenes.PrefabChild<PlayerPosMarker>("Marker", first.gameObject).transform.position = new Vector3(5, 0, 0);
        var point = Scenes.PrefabChild<DontDestroyCatSceneObject>("Point", first.gameObject);
        point.gameObject.AddComponent<QuestMoveToPoint>();
        point.transform.position = new Vector3(5, 0, 4);
        Trigger(point);
        var second = Cutscene(-1);
        Scenes.PrefabChild<DontDestroyCatSceneObject>("CarStep", second.gameObject).gameObject.AddComponent<QuestCarEnter>();
        var story = Scenes.Off("QuestSystem").AddComponent<QuestSystem>();
        // The third cutscene follows the car step.
        story.catScene = new[] { first, second, Cutscene(28) };
        story.gameObject.SetActive(true);
        var music = GameObject.Find("MMusic").GetComponent<AudioSource>();
        var panel = GameMenu.Instance.userPanel;
        Host.Run(0.1f);
        // While the first cutscene plays, the hero, the user panel and the music are all off.
        Assert.Equal(new[] { false, false, false }, new[] { hero.activeSelf, panel.activeSelf, music.isPlaying });
        Host.Run(2);
        Assert.Equal(new[] { true, true, true }, new[] { hero.activeSelf, panel.activeSelf, music.isPlaying });
        // The cutscene's marker at (5, 0, 0) sets where the hero reappears.
        Assert.True(Vector3.Distance(new Vector3(5, 0, 0), hero.transform.position) < 0.1f);
        Assert.Equal(1, story.progress);
        // Walking from the marker covers the 4 units to the point at z 4, advancing progress to 2.
        Hold(2);
        Assert.Equal(2, story.progress);
        Scenes.Car(hero.transform.position + new Vector3(3, 0, 0));
        GetIn();
        Host.Step();
        // Entering the car moves the story to step 3, which is saved to preferences.
        Assert.Equal(3, PlayerPrefs.GetInt("QuestSystemProgress"));
    }

    static ComixScript Comic()
    {
        var comix = Scenes.Off("Comix");
        var script = comix.AddComponent<ComixScript>();
        script.comixImage = Scenes.Child("Image", comix).AddComponent<Image>();
        script.comixText = Scenes.Child("Text", comix).AddComponent<Text>();
        script.comixSprites = new[] { new Sprite(), new Sprite() };
        // These entries are not the sentences checked below; the English system language set in
        // the test determines which sentence is expected.
        script.comixTexts = new[] { "comix_1", "comix_2" };
        new GameObject("ComixShower").AddComponent<ComixShower>().comix = comix;
        return script;
    }

    [Fact]
    public void ComicShowsPanelsTapByTapOnce()
    {
        Application.systemLanguage = SystemLanguage.English;
        Scenes.Menus();
        var music = GameObject.Find("MMusic").GetComponent<AudioSource>();
        var comic = Comic();
        Host.Step();
        // Showing the comic pauses time and music.
        Assert.Equal(new object[] { 0f, false, comic.comixSprites[0], "A new city. Nobody here knows your name yet." },
            new object[] { Time.timeScale, music.isPlaying, comic.comixImage.sprite, comic.comixText.text });
        Hold(0.02f);
        Assert.Equal(new object[] { comic.comixSprites[1], "The streets belong to whoever dares to take them." },
            new object[] { comic.comixImage.sprite, comic.comixText.text });
        Hold(0.02f);
        // Unity's overloaded == reports the destroyed comic as null; after the last panel, time
        // and music resume and the shown flag is saved.
        Assert.True(comic == null && Time.timeScale == 1 && music.isPlaying && PlayerPrefs.GetInt("ComisShown") == 1);
        comic = Comic();
        // A second comic is removed at once because the shown flag is already set.
        Host.Step();
        Assert.True(comic == null && Time.timeScale == 1 && music.isPlaying);
    }
}
