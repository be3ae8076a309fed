/*
 * Tests the quest offer flow. A quest is offered about 12 seconds into the game through a dialog,
 * accepting starts its job, and finishing it pays rewards and moves on. Declining brings the offer
 * back, and reloading the scene gives one dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class QuestTests : World
{
    [Fact]
    public void OfferedQuestIsAcceptedAndCompletedByWalkingIntoItsItem()
    {
        Scenes.Ground();
        Scenes.MainCamera();
        Scenes.Menus();
        Scenes.Hero("good", Vector3.zero);
        var system = Scenes.Off("GTAQuestSystem").AddComponent<GTAQuestSystem>();
        system.quests = new[] { Scenes.FindItemQuest(new Vector3(0, 0, 4)) };
        system.gameObject.SetActive(true);

        // No offer appears at 11.9 s, and one does by 12.1 s.
        Host.Run(11.9f);
        Assert.Null(Object.FindObjectOfType<GTADialogWindow>());
        Host.Run(0.2f);
        Assert.Equal("Find the bottles", GTAQuestSystem.curQuestName);

        GTAQuestSystem.AcceptQuest();
        Assert.NotNull(Object.FindObjectOfType<FindItemJob>());
        // With the mouse button held for 3 s, the hero reaches the item 4 ahead. That completes
        // the quest and pays 10 molotovs, 50 gold and 100 XP, and advances CurQuest to 1.
        Input.SetMouseButton(0, true);
        Host.Run(3);

        Assert.Null(Object.FindObjectOfType<BaseQuest>());
        Assert.Equal(10, CharParameters.inst.InventarMolotov);
        Assert.Equal(50, PlayerPrefs.GetInt("gold"));
        Assert.Equal(100, AchievementsManager.CurrentXP);
        Assert.Equal(1, PlayerPrefs.GetInt("CurQuest"));
    }

    [Fact]
    public void OfferOpensDialogWithQuestValuesComesAgainAfterDeclineAndAcceptStartsIt()
    {
        Scenes.Game();
        Host.Run(12.1f);
        Object.FindObjectOfType<GTADialogWindow>().discardButton.onClick.Invoke();
        Host.Run(12.1f);
        var dialog = Object.FindObjectOfType<GTADialogWindow>();
        Assert.Equal(new[] { "Find the bottles", GTAQuestSystem.curQuestDescr, "50", "100" },
            new[] { dialog.titleText.text, dialog.descrText.text, dialog.goldText.text, dialog.expText.text });

        dialog.acceptButton.onClick.Invoke();
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<BaseQuest>());
        Assert.Null(Object.FindObjectOfType<GTADialogWindow>());
    }

    [Fact]
    public void OfferOpensOneDialogAfterTheGameSceneLoadsAgain()
    {
        SceneManager.LoadScene("Game");
        Host.Step();
        // Loading Game a second time still yields a single dialog.
        SceneManager.LoadScene("Game");
        Host.Run(12.2f);
        Assert.Single(Object.FindObjectsOfType<GTADialogWindow>());
    }
}
