using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest(params string[] savedGame)
    {
        string prefs = Path.GetTempFileName();
        File.WriteAllLines(prefs, savedGame);
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Time.timeScale = 1;
        AudioListener.pause = false;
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

    protected static void City()
    {
        Engine.Load(1);
        Host.Wait(Host.FrameLength);
    }

    protected static GameObject Find(string path) => Host.Find(path);
    protected static bool Active(string path) => Find(path).activeSelf;
    protected static string Text(string path) => Find(path).GetComponent<Text>().text;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static GameManagerScript Game => GameManagerScript.instance;
}
