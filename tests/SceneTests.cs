/*
 * Drives the game by text commands: Play loads scene 1, touching a mission icon opens its panel,
 * and GameManager's MainMenu button returns to scene 0 showing the main menu.
 */
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void PlayLoadsTheCityAMissionIconOpensItsPanelAndMainMenuComesBack()
    {
        Run("send MainMenu Buttons Play", "wait 4");
        Assert.Equal(1, Application.loadedLevel);
        Run("wait 11", "touch Player Mission1_2/Icon");
        Assert.True(Active("DrivebyMissionPanel"));
        Run("send GameManager Buttons MainMenu", "wait 0.1");
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Active("MainMenuPanel"));
    }
}
