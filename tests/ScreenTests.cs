/*
 * Walks the menu screens by clicks and game commands and checks the text that show prints: the
 * tutorial, the new-game confirm, the pre-glider screen, continuing from an edited save, the
 * inventory, the language change, and credits. Some tests write to the save file or change the
 * model directly before they look at the screen again.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static GameMasterModel.GameStates;

public class ScreenTests : GameTest
{
    /// <summary>
    /// The glider made for a round is found by the name Instantiate gives a copy, "Player(Clone)".
    /// </summary>
    static float GliderSpeed() => GameObject.Find("Player(Clone)").GetComponent<Rigidbody>().velocity.magnitude;

    [Fact]
    public void NewGameRunsTutorialFirstThenAsksBeforeReplacingTheSave()
    {
        PlayerPrefs.SetString("Tutorial", "no");
        // Only 0.3 s after the click, the fader is part way through its fade (alpha 0.1 to 0.99)
        // and the state is still MAINMENU, and after another second it reaches TUTORIAL with alpha
        // 0.
        Assert.Matches(@"state MAINMENU; fader alpha 0\.[1-9]", Run("wait 3", "click StartButton", "wait 0.3", "show"));
        Assert.Contains("state TUTORIAL; fader alpha 0.00", Run("wait 1", "show"));
        // The pre-glider screen inside the tutorial offers no cancel button.
        Assert.DoesNotContain("CancelGliderButton", Run("game StartPreGlider", "show"));
        Run("game StopTutorial");
        // After the tutorial, the start button asks for confirmation; cancelling closes the dialog
        // and makes Continue a normal button, and confirming starts a non-tutorial game at
        // PRE_GLIDER.
        var confirm = Run("game StartMainMenu", "click StartButton", "show");
        Assert.Contains("ConfirmNewGame", confirm);
        Assert.Contains("ContinueButton [button, greyed out]", confirm);
        var cancelled = Run("click CancelButton", "wait 0.1", "show");
        Assert.DoesNotContain("ConfirmNewGame", cancelled);
        Assert.Contains("ContinueButton [button] sprite ContinueButton", cancelled);
        Run("click StartButton", "click ConfirmButton", "wait 1");
        Assert.Equal(PRE_GLIDER, Model.State);
        Assert.False(Model.IsTutorial);
    }

    [Fact]
    public void PreGliderSavesShowsItsDesertCancelsOrLaunchesFasterWithBoost()
    {
        PlayerPrefs.SetString("Tutorial", "true");
        var pre = Run("wait 3", "click StartButton", "wait 1", "show");
        Assert.True(SaveExists);
        // The pre-glider image is named after the model's current desert type.
        Assert.Contains("Preglider_" + Model.GeneratManager.CurrentDesertType, pre);
        Assert.Contains("CancelGliderButton [button]", pre);
        Run("click CancelGliderButton", "wait 1");
        Assert.Equal(GAME, Model.State);
        Run("game StartPreGlider", "click StartGliderButton", "wait 2");
        var plainSpeed = GliderSpeed();
        Run("game StopGliderGame", "game StartPreGlider");
        Model.StatsManager.GliderManager.SpeedBoost = 40;
        Run("click StartGliderButton", "wait 2");
        // A speed boost of 40 makes the launch more than 5 faster than a launch without a boost.
        Assert.True(GliderSpeed() > plainSpeed + 5);
    }

    [Fact]
    public void EditedSaveContinuesWithItsWingAndDesertOnThePauseMap()
    {
        Model.SaveGame(true);
        var path = Application.persistentDataPath + "/saveGame.gd";
        // Every Wing_ digit and the desert number in the saved JSON are rewritten to 3 before the
        // menu loads the save.
        var json = Regex.Replace(File.ReadAllText(path), @"Wing_\d", "Wing_3");
        File.WriteAllText(path, Regex.Replace(json, @"desertNumber"":\d+", @"desertNumber"":3"));
        Run("wait 3");
        // Pressing the pointer down alone, without a click, already swaps in the pressed sprite.
        GameObject.Find("ContinueButton").GetComponent<ButtonSpriteChanger>().OnPointerDown(null);
        Assert.Contains("sprite ContinuePressed", Run("show"));
        var pause = Run("click ContinueButton", "wait 1", "game StartPause", "show");
        // The show output indents children two spaces per level, so this checks DesertPoint sits
        // under Ring3.
        Assert.Contains("  Ring3\n    DesertPoint", pause);
        Assert.Contains("Line2 sprite Solid", pause);
        Assert.Contains("Line3 sprite Dotted", pause);
        Run("click ResumeButton", "click StartGliderButton", "wait 2");
        var parts = GameObject.Find("Player(Clone)").GetComponentsInChildren<Transform>().Select(t => t.name);
        // The glider built for the round carries the edited wing part, not the first one.
        Assert.Contains("Wing_3", parts);
        Assert.DoesNotContain("Wing_1", parts);
        Assert.Contains("state MAINMENU", Run("game StartPause", "click MainMenuButton", "show"));
    }

    [Fact]
    public void InventoryShowsGaugesInRangeAndInjuriesAndClosesToTheStateBefore()
    {
        var open = Run("wait 3", "game StartGame", "game StopGliderGame", "game StartInventory", "show");
        Assert.Contains("AmeliaHealth slider 1.00", open);
        Assert.Contains("\"0 LITERS\"", open);
        var stats = Model.StatsManager;
        // Taking 150 from full health clamps the slider at 0, and adding 80 water shows as 5
        // LITERS.
        stats.HealthAmelia.ChangeCurrentHealth(-150);
        stats.WaterManager.ChangeCurrentWater(80);
        stats.HealthFrancisco.HasFracture = stats.HealthFrancisco.IsSick = true;
        stats.HealthAmelia.IsSick = stats.HealthAmelia.IsImmune = true;
        var hurt = Run("show");
        Assert.Contains("AmeliaHealth slider 0.00", hurt);
        Assert.Contains("\"5 LITERS\"", hurt);
        // Flagged injuries show a colour starting RGBA(1, while Amelia, sick but immune, shows
        // RGBA(0; once Francisco's flags are cleared, his icons are no longer listed.
        Assert.Contains("FranciscoFracture colour RGBA(1", hurt);
        Assert.Contains("FranciscoSick colour RGBA(1", hurt);
        Assert.Contains("AmeliaSick colour RGBA(0", hurt);
        stats.HealthFrancisco.HasFracture = stats.HealthFrancisco.IsSick = false;
        Assert.DoesNotMatch("Francisco\\w+ colour", Run("show"));
        // Pausing and resuming returns to INVENTORY, and closing the inventory returns to GAME,
        // the state it was opened from.
        Run("click PauseButton", "click ResumeButton");
        Assert.Equal(INVENTORY, Model.State);
        Run("click CloseInventoryButton");
        Assert.Equal(GAME, Model.State);
        Assert.Contains("InventoryLeft\n    ItemPanel", Run("send InventoryScreen ShowInventoryFromEvent", "show"));
    }

    [Fact]
    public void ChangingLanguageWarnsAboutTheSaveThenDeletesIt()
    {
        Model.SaveGame(false);
        Assert.Contains("[button] sprite LanguageButton \"DEUTSCH\"", Run("wait 3", "click SettingsButton", "click LanguageDropdown", "show"));
        var picked = Run("click DEUTSCH", "click LanguageDropdown", "click ENGLISH", "click ChangeLanguageButton");
        // Picking the language already in use leaves the change button greyed out, and the click
        // reports that.
        Assert.Equal("ChangeLanguageButton is greyed out", picked);
        Assert.Contains("ChangeWarning", Run("click LanguageDropdown", "click DEUTSCH", "click ChangeLanguageButton", "show"));
        // Confirming the change deletes the save, so Continue is greyed out again and the litre
        // label no longer reads LITERS.
        var menu = Run("click ConfirmChangeButton", "click BackButton", "show");
        Assert.False(SaveExists);
        Assert.Contains("ContinueButton [button, greyed out]", menu);
        Assert.Contains(" LITER\"", Run("game StartInventory", "show"));
    }

    [Fact]
    public void CreditsBackAndTutorialButtonLeadBackToTheMenu()
    {
        Assert.Contains("CreditsPanel", Run("wait 3", "click CreditsButton", "show"));
        Run("click BackButton", "click TutorialButton", "wait 1");
        Assert.Equal(TUTORIAL, Model.State);
        Run("game StopTutorial");
        Assert.Equal(MAINMENU, Model.State);
        // Leaving the tutorial through the pause menu and then starting a game does not keep
        // tutorial mode.
        Run("click TutorialButton", "wait 1", "game StartPause", "click MainMenuButton", "click StartButton", "wait 1");
        Assert.False(Model.IsTutorial);
    }

    [Fact]
    public void FadeRunsTheBoolDelegateFirstOnlyWhenAsked()
    {
        var screen = new GameObject("Probe").AddComponent<Interface>();
        var order = "";
        foreach (var first in new[] { true, false })
        {
            screen.SetVoidDelegate(() => order += "v");
            screen.SetBoolDelegate(b => order += b);
            // When the first argument is true, the bool delegate runs before the void one ("True"
            // then "v"); when it is false, it runs after ("v" then "False"), which gives
            // "TruevvFalse".
            screen.FadeAndChangeState(first, first);
            Run("wait 1");
        }
        Assert.Equal("TruevvFalse", order);
    }
}
