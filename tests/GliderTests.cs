/*
 * Plays glider rounds through the scene's text commands and checks drones, steering, crashes,
 * camera and tutorial hints. Most tests call StartRound first, which marks the tutorial as done
 * and clicks through the menu into the GLIDER state. The tests then set the player's position or
 * model values directly and let a short wait run the frames in which the game reacts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GliderTests : GameTest
{
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static Vector3 Velocity => Player.GetComponent<Rigidbody>().velocity;
    /// <summary>
    /// Takes the first component of type T from each active object and drops objects that have
    /// none, so an object counts once however many it carries.
    /// </summary>
    static List<T> All<T>() where T : Component =>
        EngineHost.ActiveObjects().Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();

    static void StartRound()
    {
        // With the pref set, the start button leads to the pre-glider screen rather than the
        // tutorial, which ScreenTests shows with the value "no".
        PlayerPrefs.SetString("Tutorial", "true");
        Run("wait 3", "click StartButton", "wait 1", "click StartGliderButton", "wait 1.5");
    }

    [Fact]
    public void RoundSetsUpAndHarvesterHarvestsClosestCloud()
    {
        StartRound();
        Assert.Equal(GameMasterModel.GameStates.GLIDER, Model.State);
        Assert.Equal(5, All<CS_Cloud>().Count);
        Assert.Equal(2, All<ScoutDrone>().Count);
        Player.transform.position = new Vector3(0, 0, -1000);
        var view = All<GliderGameManagerView>().Single();
        view.StopSpawning();
        Run("wait 6");
        Assert.Empty(All<HarvesterDrone>()); // the countdown only runs while spawning
        // A zero countdown makes a harvester appear within the next 0.1 s wait, even though
        // spawning has been stopped.
        view.harvesterCountdown = 0;
        Run("wait 0.1");
        var at = Assert.Single(All<HarvesterDrone>()).transform.position;
        var clouds = view.GetCloudList();
        var closest = view.GetClosestCloud(at, clouds);
        Assert.Same(clouds[0], closest);
        // After the lookup, the cloud list must be ordered nearest first from the harvester, and
        // an empty list must give null.
        Assert.Equal(clouds.OrderBy(c => Vector3.Distance(at, c.transform.position)), clouds);
        Assert.Null(view.GetClosestCloud(at, new List<CS_Cloud>()));
        Run("wait 13");
        // The stub's == counts destroyed objects as null, so this checks that the harvested cloud
        // was destroyed, which leaves 4 of the 5 clouds.
        Assert.True(closest == null);
        Assert.Equal(4, All<CS_Cloud>().Count);
    }

    [Fact]
    public void ScoutCallsOneGuardAndHarvesterPullsThenEndsTheGame()
    {
        StartRound();
        Assert.True(SaveExists);
        Assert.Empty(All<HarvesterDrone>());
        // Ten units beside the first scout is close enough for it to call exactly one guard within
        // half a second.
        Player.transform.position = All<ScoutDrone>()[0].transform.position + new Vector3(10, 0, 0);
        Run("wait 0.5");
        Assert.Single(All<GuardDrone>());
        Run("wait 5");
        var harvester = Assert.Single(All<HarvesterDrone>()).transform;
        Player.transform.position = harvester.position + new Vector3(20, 0, 0);
        Run("wait 0.1");
        // Twenty units to the harvester's right, the craft must already be moving left, toward the
        // harvester, at more than 0.5.
        Assert.True(Velocity.x < -0.5f);
        // Reaching the harvester itself ends the round, returns to MAINMENU and deletes the save
        // that StartRound made.
        Player.transform.position = harvester.position;
        Run("wait 0.1");
        Assert.Equal(GameMasterModel.GameStates.MAINMENU, Model.State);
        Assert.False(SaveExists);
    }

    [Fact]
    public void TouchesTurnAndBoostUpToTheSpeedCap()
    {
        StartRound();
        var exhaust = GameObject.Find("EngineExhaust").GetComponent<ParticleSystem>();
        var wind = Player.GetComponentsInChildren<AudioSource>()[0]; // its pitch is the turn boost
        Run("touch left", "wait 1");
        Assert.True(Player.transform.forward.x < -0.1f);
        Assert.True(wind.pitch > 1.3f);
        Assert.Equal(1, exhaust.startSize); // no forward boost from one side
        Run("touch none", "wait 1");
        Assert.True(wind.pitch <= 1);
        Run("touch both", "wait 2");
        // Boosting with both sides goes past 20, and the exhaust's start size stays near 1.
        Assert.True(Velocity.magnitude > 20);
        Assert.InRange(exhaust.startSize, 0.8f, 1.1f);
        // Even a boost of 200 raises the speed only to between 30 and 35, which is the cap.
        Model.StatsManager.GliderManager.SpeedBoost = 200;
        Run("wait 1");
        Assert.InRange(Velocity.magnitude, 30, 35);
    }

    [Fact]
    public void GroundCrashCountsOnlyWhileLandingAndLandingEndsRound()
    {
        StartRound();
        var stats = Model.StatsManager;
        // The ground at y -19 outside the landing zone leaves Amelia at full health.
        Player.transform.position = new Vector3(0, -19, 20);
        Run("wait 0.2");
        Assert.Equal(100, stats.HealthAmelia.CurrentHealth);
        Player.transform.position = new Vector3(0, -10, 425); // into the landing zone
        Run("wait 0.1");
        Player.transform.position = new Vector3(0, -19, 438); // the ground, near the zone's middle
        Run("wait 0.1");
        // Touching the ground after entering the landing zone costs Amelia 3 health and the glider
        // 7 health, and half a second later the round ends in GAME.
        Assert.Equal(97, stats.HealthAmelia.CurrentHealth);
        Assert.Equal(93, stats.HealthGlider.CurrentHealth);
        Run("wait 0.5");
        Assert.Equal(GameMasterModel.GameStates.GAME, Model.State);
    }

    [Fact]
    public void CameraCablesAndExhaustFollowTheCraft()
    {
        StartRound();
        // The send command with 1, and later with 0, switches every particle system under the
        // player on and then off.
        Run("wait 1", "send GliderV01 GliderParticles 1");
        var craft = Player.transform.position;
        var camera = GameObject.Find("GliderCamera").transform.position;
        Assert.InRange(camera.y - craft.y, 15, 25);
        Assert.InRange(camera.z - craft.z, 0, 10);
        var cable = Player.GetComponentsInChildren<LineRenderer>()[0];
        Assert.True(Vector3.Distance(new Vector3(2.5f, 1, 0), cable.positions[5]) < 0.01f);
        Assert.All(Player.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Run("send GliderV01 GliderParticles 0");
        Assert.All(Player.GetComponentsInChildren<ParticleSystem>(), p => Assert.False(p.isPlaying));
    }

    [Fact]
    public void TutorialHintsFollowWaterAndObjectsAndCityEndsIt()
    {
        // This test leaves the Tutorial pref unset and uses StartPreGlider, so the round runs as
        // the tutorial, with no random obstacles and Hint1 showing.
        Run("wait 3", "click StartButton", "wait 1", "game StartPreGlider", "wait 1", "click StartGliderButton", "wait 1.5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("RandomGliderObstacles"));
        Assert.Contains("Hint1", Run("show"));
        Player.transform.position = new Vector3(0, 0, 50);
        Run("wait 1.2");
        Assert.True(Model.StatsManager.WaterManager.CurrentWater > 10);
        var hints = Run("show");
        Assert.Contains("Hint2", hints);
        Assert.Contains("GatherWaterText \"1", hints); // litres
        // Each later z position moves the hints on by one, and reaching z 370 ends the tutorial,
        // sets the pref to "true" and returns to PRE_GLIDER.
        Player.transform.position = new Vector3(0, 0, 97);
        Assert.Contains("Hint3", Run("wait 0.2", "show"));
        Player.transform.position = new Vector3(0, 0, 247);
        Assert.Contains("Hint4", Run("wait 0.2", "show"));
        Player.transform.position = new Vector3(0, 0, 370);
        Run("wait 1");
        Assert.Equal("true", PlayerPrefs.GetString("Tutorial"));
        Assert.Equal(GameMasterModel.GameStates.PRE_GLIDER, Model.State);
    }
}
