using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: does the engine's part, loads the menu and runs the frames, passing on the taps of a
/// player who picks the evil hero, takes the quest, walks to its item and then drives off.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "citygame-" + Guid.NewGuid().ToString("N"));
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Host.Step();

        ManagerSelectCharacter.ShowStatic();
        ManagerSelectCharacter.Instance.ShowSelectCharacter("evil");
        Console.WriteLine("Hero chosen: " + SelectCharacter.Instance.CurrentCharacter);
        ManagerSelectCharacter.Instance.StartGame();
        Host.Step();
        Console.WriteLine("Game loaded, hero in play: " + CharParameters.inst.hero);

        bool? result = null;
        GTAQuestSystem.OnQuestCompleted += success => result = success;
        var dialog = Until(() => UnityEngine.Object.FindObjectOfType<GTADialogWindow>(), 30);
        Console.WriteLine("Quest offered: " + dialog.titleText.text + ", gold " + dialog.goldText.text + ", XP " + dialog.expText.text);
        dialog.acceptButton.onClick.Invoke();

        Input.SetMouseButton(0, true);
        Until(() => result, 30);
        Console.WriteLine("Quest completed: " + (result.Value ? "success" : "failure"));
        Console.WriteLine("Gold " + PlayerPrefs.GetInt("gold") + ", XP " + AchievementsManager.CurrentXP + ", CurQuest " + PlayerPrefs.GetInt("CurQuest"));

        var enter = Until(() => UnityEngine.Object.FindObjectOfType<CarEnterBtn>(), 30);
        Input.SetMouseButton(0, false);
        enter.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Host.Run(1);
        Console.WriteLine("Car entered: camera follows " + CameraFollowCar.Inst.target.name
            + ", engine running " + CameraFollowCar.Inst.target.GetComponent<RCC_CarControllerV3>().engineRunning);
    }

    // Runs frames until the game shows what is awaited, at most the given seconds.
    static T Until<T>(Func<T> awaited, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.02f)
        {
            Host.Step();
            var value = awaited();
            if (value != null && !value.Equals(null)) return value;
        }
        throw new TimeoutException("not seen within " + seconds + " s");
    }
}
