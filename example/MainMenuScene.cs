/*
 * Builds the main menu scene: one MainMenu object with an AudioSource and MainMenuScripting, whose
 * fields receive the panels, buttons, labels, sprites and price tables made here. MainMenuPanel
 * and the MainCamSprites group start active; the other top-level panels start hidden. The store
 * and role panels each hold model groups of hidden numbered children, plus next, previous, buy and
 * equip controls. Each price array lines up with the children of one group.
 */
using UnityEngine;
using static Scene;

public static class MainMenuScene
{
    public static void Build()
    {
        var menu = Make("MainMenu");
        menu.AddComponent<AudioSource>();
        var script = menu.AddComponent<MainMenuScripting>();
        script.MainMenuPanel = Make("MainMenuPanel");
        script.LoadingScreen = Make("LoadingScreen", null, false);
        script.StorePanel = Make("StorePanel", null, false);
        script.StorePanel.AddComponent<Animator>();
        script.RolePanel = Make("RolePanel", null, false);
        script.SettingsPanel = Make("SettingsPanel", null, false);
        script.InAppCashPanel = Make("InAppCashPanel", null, false);
        script.InAppGoldPanel = Make("InAppGoldPanel", null, false);
        script.QuitPanel = Make("QuitPanel", null, false);
        // Two hidden children, MainCamSprites0 and MainCamSprites1, under an active group.
        script.MainCamSprites = Models("MainCamSprites", 2, null, true);
        // The control choice sits inside SettingsPanel; the host's clickedBy table names these two
        // buttons.
        script.SetControlsPanel = Make("SetControlsPanel", script.SettingsPanel, false);
        script.steeringControl = Button("steeringControl", script.SetControlsPanel, true);
        script.ButtonControl = Button("ButtonControl", script.SetControlsPanel, true);
        script.MusicButton = Button("MusicButton", script.SettingsPanel);
        script.MusicButton.AddComponent<UnityEngine.UI.Image>();
        script.SoundButton = Button("SoundButton", script.SettingsPanel);
        script.SoundButton.AddComponent<UnityEngine.UI.Image>();
        // Index 0 is the on sprite and index 1 the off sprite.
        script.musicOnOff = Sprites("MusicOn", "MusicOff");
        script.soundOnOff = Sprites("SoundOn", "SoundOff");

        script.Pistols = Models("Pistols", 3, script.StorePanel);
        script.Rifles = Models("Rifles", 3, script.StorePanel);
        script.Shotguns = Models("Shotguns", 2, script.StorePanel);
        script.Vehicles = Models("Vehicles", 3, script.StorePanel);
        // An empty, hidden container.
        script.Items = Make("Items", script.StorePanel, false);
        script.NextButton = Button("NextButton", script.StorePanel);
        script.PrevButton = Button("PrevButton", script.StorePanel);
        script.BuyButton = Make("BuyButton", script.StorePanel);
        // Buy is shown while equip and the equipped mark start hidden; the role panel repeats this
        // under the names ending in 2.
        script.EquipButton = Make("EquipButton", script.StorePanel, false);
        script.Equipped = Make("Equipped", script.StorePanel, false);
        script.SModelCashCost = Label("SModelCashCost", Make("SModelCash", script.StorePanel));
        script.SModelGoldCost = Label("SModelGoldCost", Make("SModelGold", script.StorePanel));
        script.TotalCashCost = Label("TotalCashCost", script.StorePanel);
        script.TotalGoldCost = Label("TotalGoldCost", script.StorePanel);
        // Price arrays line up with model children: Pistols has three children, and pistol 1 costs
        // 1000 cash or 2 gold. Model 0 costs 0 in every table.
        script.PModelCashCostArray = new[] { 0, 1000, 2500 };
        script.PModelGoldCostArray = new[] { 0, 2, 5 };
        script.RModelCashCostArray = new[] { 0, 3000, 5000 };
        script.RModelGoldCostArray = new[] { 0, 5, 10 };
        script.SModelCashCostArray = new[] { 0, 2000 };
        script.SModelGoldCostArray = new[] { 0, 4 };
        script.VModelCashCostArray = new[] { 0, 4000, 8000 };
        script.VModelGoldCostArray = new[] { 0, 3, 6 };

        script.Costumes = Models("Costumes", 3, script.RolePanel);
        script.NextButton2 = Button("NextButton2", script.RolePanel);
        script.PrevButton2 = Button("PrevButton2", script.RolePanel);
        script.BuyButton2 = Make("BuyButton2", script.RolePanel);
        script.EquipButton2 = Make("EquipButton2", script.RolePanel, false);
        script.Equipped2 = Make("Equipped2", script.RolePanel, false);
        script.RModelCashCost = Label("RModelCashCost", Make("RModelCash", script.RolePanel));
        script.RModelGoldCost = Label("RModelGoldCost", Make("RModelGold", script.RolePanel));
        // The role panel's running totals sit on MainMenuPanel, not on RolePanel.
        script.TotalCashCost2 = Label("TotalCashCost2", script.MainMenuPanel);
        script.TotalGoldCost2 = Label("TotalGoldCost2", script.MainMenuPanel);
        script.CModelCashCostArray = new[] { 0, 1500, 3000 };
        script.CModelGoldCostArray = new[] { 0, 3, 6 };
        script.RateUs = "https://play.google.com/store/apps/details?id=com.citycrime.game";
    }
}
