/*
 * Runs the game's xUnit tests: each test's constructor writes the given saved-game lines to a new
 * temporary file, points the PLAYERPREFS variable at it, resets the static flags and selections
 * the game keeps between scenes, then starts the Host. Tests then drive the game with text
 * commands through Run or Output, load the city with City, and read scene state through the short
 * helpers at the end.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static game state such as Time.timeScale, the Current* selections and the
/// ownership flags, so the assembly attribute above turns off parallel runs to keep one test's
/// changes from leaking into another running at the same time.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own temp file and starts
    /// from only the saved lines it passes here.
    /// </summary>
    protected GameTest(params string[] savedGame)
    {
        string prefs = Path.GetTempFileName();
        File.WriteAllLines(prefs, savedGame);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Time.timeScale = 1;
        AudioListener.pause = false;
        GUI.lastLabel = null;
        MainMenuScripting.IsStore = false;
        MainMenuScripting.CurrentCar = MainMenuScripting.CurrentPistol = MainMenuScripting.CurrentRifle = MainMenuScripting.CurrentShotgun = MainMenuScripting.CurrentCostume = 0;
        GameManagerScript.OwnRifle = GameManagerScript.OwnShotgun = false;
        PlayerScripting.DoorOpened = PlayerScripting.SitPosition = false;
        Host.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (string line in lines) Host.Run(line);
    }

    protected static string Output(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // Restoring in finally keeps later output going to the real console even when a command
        // throws.
        try { Run(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static void City()
    {
        Engine.Load(1);
        // Waits one frame length after loading level 1 so the loaded scene runs once before the
        // test reads it.
        Host.Wait(Host.FrameLength);
    }

    protected static void StartMission(string mission)
    {
        Run("touch Player " + mission + "/Icon", "send GameManager StartMission", "leave Player " + mission + "/Icon");
    }

    protected static void EnterCar(string car)
    {
        Run($"touch Player \"{car}/Doors/LeftDoor\"", "key F", "wait 0.1", $"leave Player \"{car}/Doors/LeftDoor\"");
        foreach (string state in new[] { "OpenDoor enter", "OpenDoor exit", "EnterCar enter", "CloseDoor exit" }) Run($"state \"{car}\" {state}");
        Run("wait 0.1");
    }

    protected static double Facing(string path)
    {
        Vector3 forward = Find(path).transform.rotation * new Vector3(0, 0, 1);
        // Worked: a rotation facing +x turns (0,0,1) into (1,0,0), and Atan2(1,0) gives 90
        // degrees; facing +z gives 0.
        return Math.Round(Math.Atan2(forward.x, forward.z) * 180 / Math.PI);
    }

    protected static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);
    protected static GameObject Find(string path) => Host.Find(path);
    protected static bool Active(string path) => Find(path).activeSelf;
    protected static bool Interactable(string path) => Find(path).GetComponent<Button>().interactable;
    protected static string Text(string path) => Find(path).GetComponent<Text>().text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameManagerScript Game => GameManagerScript.instance;
}
