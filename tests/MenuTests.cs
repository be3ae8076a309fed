/*
 * Covers menu and UI flows. These include hero selection and the time scale, a generated
 * leaderboard that is saved, read back and climbs, User validation, web view margins, ad request
 * building, and small UI helpers. Shown reports which of three menu windows are active. NewUsers
 * forces the Users singleton to rebuild. Escape and Click feed one input and then run one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using GoogleMobileAds.iOS;
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using State = ManagerSelectCharacter.ManagerSelectCharacterState;

public class MenuTests : World
{
    [Fact]
    public void HeroChoiceClosesOnEscapeOnlyOnTopAndStartsTheGameWithTheChosenHero()
    {
        Scenes.Menu();
        Host.Step();
        // Showing the hero menu pauses time, which is checked right after.
        ManagerSelectCharacter.ShowStatic();
        var menu = ManagerSelectCharacter.Instance;
        Assert.Equal(0, Time.timeScale);
        var dialog = GTADialogWindow.Show("Race", "Win it", 5, 7, null, () => { });
        // While the dialog is above the menu, Escape leaves the menu in MAIN. Once the dialog is
        // discarded, Escape closes it to NOVIS and hides all three windows.
        Escape();
        Assert.Equal(State.MAIN, menu.state);
        dialog.discardButton.onClick.Invoke();
        Escape();
        Assert.Equal(State.NOVIS, menu.state);
        Assert.Equal(new[] { false, false, false }, Shown(menu));

        ManagerSelectCharacter.ShowStatic();
        // Reopening puts the menu's canvas on top with only the selection window shown.
        Assert.True(UIManager.isTopWindow(menu.GetComponent<Canvas>()));
        Assert.Equal(new[] { true, false, false }, Shown(menu));
        // Choosing a hero stores it as current and switches to the stats window.
        menu.ShowSelectCharacter("evil");
        Assert.Equal("evil", SelectCharacter.Instance.CurrentCharacter);
        Assert.Equal(new[] { false, true, false }, Shown(menu));

        // Starting hides every window and restores time scale 1. After one frame the chosen hero
        // is active and the good hero's parameters are inactive.
        menu.StartGame();
        Assert.Equal(new[] { false, false, false }, Shown(menu));
        Assert.Equal(1, Time.timeScale);
        Host.Step();
        Assert.Equal("evil", CharParameters.inst.hero);
        Assert.False(CharParameters.instGood.gameObject.activeInHierarchy);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LeaderboardIsBuiltSavedReadBackClimbsAndShown()
    {
        // After 1000 XP the real user's entry reads 1100 in a list of 100. Every level matches
        // Level for its score, except for scores of 30000 and above.
        AchievementsManager.AddXP(1000);
        var top = NewUsers().currentUsers;
        Assert.Equal(100, top.Count);
        Assert.Equal(1100, top[Users.Instance.PositionRealUser].score);
        Assert.All(top, u => Assert.True(u.score >= 30000 || u.level == Level(u.score)));
        // The top name is stored in the daily PlayerPrefs entry. Rebuilding reads back the same
        // names in the same order.
        Assert.Contains(top[0].name, PlayerPrefs.GetString("Multiplayer_Top_DAY"));
        var names = top.Select(u => u.name).ToArray();
        Assert.Equal(names, NewUsers().currentUsers.Select(u => u.name));

        // The panel stays inactive until its list and text are wired, so MultiplayerPanel starts
        // with its fields set.
        var panel = Scenes.Off("Leaderboard");
        var view = panel.AddComponent<MultiplayerPanel>();
        view.panel = Scenes.Child("List", panel);
        view.listText = view.panel.AddComponent<Text>();
        view.panel.SetActive(false);
        panel.SetActive(true);
        new GameObject("Demo").AddComponent<DemoMultiplayer>();
        var users = Users.Instance.currentUsers;
        var before = users.ToDictionary(u => u, u => u.score);
        // After 500 more XP, each Change Top raises every score by 0 to 999 and keeps the list
        // sorted ascending. A level past the last threshold shows as 99.
        AchievementsManager.AddXP(500);
        Click("Change Top");
        Assert.All(users, u => Assert.InRange(u.score - before[u], 0, 999));
        Assert.True(users.Sum(u => u.score) > before.Values.Sum());
        Assert.Equal(users.Select(u => u.score).OrderBy(s => s), users.Select(u => u.score));
        Assert.All(users, u => Assert.Equal(Level(u.score) < 0 ? 99 : Level(u.score), u.level));
        var scores = users.Select(u => u.score).ToArray();
        // A second Change Top without new XP leaves every score unchanged.
        Click("Change Top");
        Assert.Equal(scores, users.Select(u => u.score));

        Click("Show Leaderboard");
        Assert.True(view.panel.activeSelf);
        var lines = view.listText.text.Split('\n');
        Assert.Equal(100, lines.Length);
        // The text lists the ascending list from the top down, so the player's line number is 100
        // minus the list position. It reads with score 1500 and level 3.
        int place = 100 - Users.Instance.GetCurrentPositionRealPlayer();
        Assert.Equal(place + ". Player 1500 3", lines[place - 1]);
        Click("Close Leaderboard");
        Assert.False(view.panel.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UserWithoutNameOrWithNegativeScoreOrLevelIsRefused()
    {
        // An empty name, a negative score or a negative level throws. So does a dictionary without
        // a level entry.
        Assert.Throws<Exception>(() => new User("", 1, 1));
        Assert.Throws<Exception>(() => new User("Ann", -1, 1));
        Assert.Throws<Exception>(() => new User("Ann", 1, -1));
        Assert.Throws<Exception>(() => new User(new Dictionary<string, object> { { "name", "Ann" }, { "score", 1L } }));
    }

    [Fact]
    public void LotteryOpensInsideMarginsAndBackLoadsTheMenu()
    {
        // The screen size is forced for the margin check, and the finally block restores 1280 by
        // 720 for later tests.
        Screen.width = 2560;
        Screen.height = 1440;
        try
        {
            new GameObject("UIManager").AddComponent<UIManager>().bannerHeight = 50;
            var go = new GameObject("Lottery");
            var view = go.AddComponent<SOLDEDEXWebView>();
            var web = view.wvo = go.AddComponent<WebViewObject>();
            Host.Step();
            // On a 2560 by 1440 screen with a 50-high banner, the web view gets margins 25, 140,
            // 25 and 125.
            Assert.Equal(new[] { 25, 140, 25, 125 }, new[] { web.MarginLeft, web.MarginTop, web.MarginRight, web.MarginBottom });
            Assert.True(web.Visible);
            Assert.Equal("http://lottery.example/lottery?app_key=com.example.citygame&self_url=https://store.example/city-game", web.Url);
            // The back button loads a scene containing MainMenu.
            view.BackButton_OnClick();
            Host.Step();
            Assert.NotNull(Object.FindObjectOfType<MainMenu>());
        }
        finally
        {
            Screen.width = 1280;
            Screen.height = 720;
        }
    }

    [Fact]
    public void AdRequestPassesOnlyWhatIsSet()
    {
        var request = new AdRequest { Keywords = { "cars" }, TestDevices = { "phone" }, Birthday = new DateTime(2000, 2, 3),
            Gender = Gender.Female, TagForChildDirectedTreatment = false, Extras = { { "color", "red" } } };
        // Externs.Requests maps the handle BuildAdRequest returns to the request passed on. Every
        // set field arrives, Female comes through as 2, and a request agent is added.
        var full = Externs.Requests[Utils.BuildAdRequest(request)];
        Assert.Equal(new object[] { "cars", "phone", new DateTime(2000, 2, 3), 2, false, "red", "unity-3.0.3" }, new object[] { full.Keywords.Single(),
            full.TestDevices.Single(), full.Birthday, full.Gender, full.TagForChildDirectedTreatment, full.Extras["color"], full.RequestAgent });

        // An empty request passes null birthday, gender and child tag but still carries the agent.
        var bare = Externs.Requests[Utils.BuildAdRequest(new AdRequest())];
        Assert.Equal(new object[] { null, null, null, "unity-3.0.3" },
            new object[] { bare.Birthday, bare.Gender, bare.TagForChildDirectedTreatment, bare.RequestAgent });
    }

    [Fact]
    public void UiHelpersCloseDialogsSwitchPanelsStretchAndMarkTheMap()
    {
        var under = new GameObject("Menu").AddComponent<Canvas>();
        // The canvas is put in front first, so the top window can be checked once the dialog
        // closes.
        UIManager.SetToFront(under);
        bool discarded = false;
        // Without an accept callback the accept button is hidden. Discarding runs the callback,
        // and after a frame the dialog is gone and the canvas is on top again.
        var dialog = GTADialogWindow.Show("Race", "Win it", 5, 7, null, () => discarded = true);
        Assert.False(dialog.acceptButton.gameObject.activeSelf);
        dialog.discardButton.onClick.Invoke();
        Host.Step();
        Assert.True(discarded);
        Assert.Null(Object.FindObjectOfType<GTADialogWindow>());
        Assert.True(UIManager.isTopWindow(under));

        var pause = Scenes.Off("Pause");
        var hud = new GameObject("Hud");
        var tap = new GameObject("PauseButton").AddComponent<Button>();
        var show = tap.gameObject.AddComponent<ShowPanel>();
        show.showPanel = pause;
        show.hidePanel = hud;
        show.timeScaleTarget = 0;
        var quest = Scenes.Child("QuestUI", hud).AddComponent<RectTransform>();
        quest.localScale = new Vector3(2, 2, 2);
        quest.offsetMin = new Vector2(5, 5);
        quest.offsetMax = new Vector2(-5, -5);
        // After a frame, QuestUIInit resets scale to one and both offsets to zero.
        quest.gameObject.AddComponent<QuestUIInit>();
        Host.Step();
        Assert.Equal(Vector3.one, quest.localScale);
        Assert.Equal(new[] { Vector2.zero, Vector2.zero }, new[] { quest.offsetMin, quest.offsetMax });
        // The tap shows pause, hides the hud and sets time scale 0.
        tap.onClick.Invoke();
        Assert.Equal(new[] { true, false }, new[] { pause.activeSelf, hud.activeSelf });
        Assert.Equal(0, Time.timeScale);

        var taken = new GameObject("Mark1").AddComponent<MiniMapMark>();
        taken.target = hud.transform;
        var free = new GameObject("Mark2").AddComponent<MiniMapMark>();
        var car = new GameObject("Car");
        car.transform.position = new Vector3(3, 0, 4);
        // The indicator takes the mark that has no target and leaves the one already tracking the
        // hud. After a frame it places the mark 50 above the car.
        Assert.Same(free, car.AddComponent<IndicateObjOnMap>().Mark);
        Host.Step();
        Assert.Equal(new Vector3(3, 50, 4), free.transform.position);
        // Deactivating the car frees its mark while the other mark keeps its target.
        car.SetActive(false);
        Assert.Null(free.target);
        Assert.Same(hud.transform, taken.target);
        var other = new GameObject("Other").AddComponent<IndicateObjOnMap>();
        Object.Destroy(car);
        // After the car is destroyed and an extra indicator comes and goes, the freed mark ends up
        // on the Other indicator.
        Object.Destroy(new GameObject("Unmarked").AddComponent<IndicateObjOnMap>().gameObject);
        Host.Step();
        Assert.Same(other.transform, free.target);
        Assert.Empty(Host.Exceptions);
    }

    static bool[] Shown(ManagerSelectCharacter m)
    {
        return new[] { m.SelectCharWindow, m.CharacterStatsWindow, m.CharacterShopWindow }.Select(w => w.gameObject.activeSelf).ToArray();
    }

    static Users NewUsers()
    {
        // Clears the private static instance, so the next Users.Instance builds anew, either
        // reading back PlayerPrefs or generating a new list.
        typeof(Users).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return Users.Instance;
    }

    // The level a score reaches: the first threshold above it, or -1 past the last.
    static int Level(int score)
    {
        return Array.FindIndex(AchievementsManager.PlayerLevels, t => t > score);
    }

    static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        Host.Step();
    }

    static void Click(string button)
    {
        GUILayout.Click(button);
        Host.Step();
    }
}
