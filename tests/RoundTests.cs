/*
 * Drives the example game scene through whole rounds and checks scoring, where the player lands,
 * entity resets, death, detection lighting, animation restarts, saving and the typed example. Each
 * test gets a freshly built scene and player transform from SceneTest. Time advances only through
 * Engine.Frame, and results are read back through Example, GameController.Instance and
 * RecordDecisions.Instance. Some tests seed UnityEngine.Random so that the anomaly chosen for each
 * round repeats from run to run.
 */
using System.IO;
using Animancer;
using UnityEngine;
using ValviTia.Anomalie;
using Xunit;

public class RoundTests : SceneTest
{
    /// <summary>
    /// Example.Corridor returns this text when the corridor shows nothing, so tests compare against
    /// it to decide which door is the correct choice.
    /// </summary>
    private const string NoAnomalie = "Visible anomalies: none";

    [Fact]
    public void A_round_is_scored_by_the_port_taken_and_the_player_lands_at_the_port()
    {
        // The first round shows no anomaly, so walking through the normal door is a correct
        // decision and the score reads 100.00%.
        Assert.Equal(NoAnomalie, Example.Corridor(player));
        // The player stands at an offset of (0.25, 0, -0.25) from the door and is expected at that
        // same offset from the origin afterwards, so the port keeps the player's position relative
        // to the door.
        player.position = Example.NormalDoor + new Vector3(0.25f, 0, -0.25f);
        Engine.Frame(Frame);
        Near(new Vector3(0.25f, 0, -0.25f), player.position);
        Near(new Vector3(-1, 0, 0), player.rotation * Vector3.forward);
        Assert.Equal("100.00%", Example.Score.text);

        // Takes the wrong door on purpose: the anomaly door when nothing shows, the normal door
        // otherwise. One correct decision out of two gives 50.00%.
        Example.Walk(player, Example.Corridor(player) == NoAnomalie ? Example.AnomalieDoor : Example.NormalDoor);
        Assert.Equal("50.00%", Example.Score.text);
    }

    [Fact]
    public void The_next_round_resets_every_entity_and_its_scripts_then_activates_none_or_one()
    {
        var shadow = Example.Anomalien[1];
        // The door shares the shadow's parent, so the reset of that entity is expected to reach
        // the door's StartAnimationOnTrigger as well.
        var door = Add<AnimancerComponent>("Door", shadow.transform.parent);
        var (idle, open) = (new AnimationClip(), new AnimationClip());
        door.gameObject.AddComponent<StartAnimationOnTrigger>().Set("triggerZone", Zone).Set("animancerComponent", door).Set("idleClip", idle).Set("triggerClip", open);
        Engine.Frame(Frame);
        Enter();
        // Before activation the shadow stays hidden, while the door's trigger already plays the
        // open clip.
        Assert.True(!shadow.activeSelf && door.IsPlaying(open));
        door.Play(idle);
        // Activating only arms the anomaly: the shadow stays hidden until the player enters the
        // zone again, and the door, set back to idle, is not triggered again.
        shadow.GetComponentInParent<AnimationAnomalie>().ActivateAnomalie();
        Assert.False(shadow.activeSelf);
        Enter();
        Assert.True(shadow.activeSelf && door.IsPlaying(idle));

        // Seed 1 fixes which anomaly the next round picks; the door firing again after RoundDone
        // shows that the round reset re-armed its trigger.
        UnityEngine.Random.InitState(1);
        GameController.Instance.RoundDone(false);
        Enter();
        Assert.True(door.IsPlaying(open));
        var shown = 0;
        // After each of twenty rounds the second entity is hidden and its door idle. The first
        // anomaly must show in some rounds but not in all, so a round activates none or one.
        for (var round = 0; round < 20; round++)
        {
            GameController.Instance.RoundDone(false);
            Assert.True(!shadow.activeSelf && door.IsPlaying(idle));
            shown += Example.Anomalien[0].activeSelf ? 1 : 0;
        }
        Assert.InRange(shown, 1, 19);
    }

    [Fact]
    public void A_dead_player_starts_again_with_no_anomaly_and_no_round_counted()
    {
        Engine.Frame(Frame);
        UnityEngine.Random.InitState(2);
        // Seed 2, then at most 50 rounds until the first anomaly is active, so the death happens
        // during an anomaly round.
        for (var round = 0; round < 50 && !Example.Anomalien[0].activeSelf; round++)
        {
            GameController.Instance.RoundDone(false);
        }
        var (rounds, correct) = (RecordDecisions.Instance.GetRound(), RecordDecisions.Instance.GetCorrectDecisions());
        player.position = new Vector3(1, 0, 12);
        // Dying moves the player from (1, 0, 12) back to the origin and deactivates the anomaly.
        GameController.Instance.PlayerDied();
        Near(default, player.position);
        Assert.False(Example.Anomalien[0].activeSelf);
        // With no anomaly active, RoundDone(false) counts as correct, so both counters grow by
        // exactly one; the death itself counted nothing.
        GameController.Instance.RoundDone(false);
        Assert.Equal((rounds + 1, correct + 1), (RecordDecisions.Instance.GetRound(), RecordDecisions.Instance.GetCorrectDecisions()));
    }

    [Fact]
    public void A_detection_darkens_the_lightmaps_after_two_seconds_until_the_next_round()
    {
        var sound = Add<AudioSource>("Scream");
        var light = Add<Light>("Glow");
        light.gameObject.SetActive(false);
        var eyes = new GameObject("Eyes");
        eyes.SetActive(false);
        // This controller holds the scream, the light and the eyes; the second one below has only
        // the same eyes object.
        var watcher = Add<DetectedController>("Watcher", Example.Anomalien[0].transform.parent).Set("detectSound", sound).Set("detectedLight", light).Set("enableOnDetectGO", eyes);
        Add<DetectedController>("Unlit", watcher.transform.parent).Set("enableOnDetectGO", eyes);
        var sensor = Add<SeeingYou>("Sensor");
        Engine.Frame(Frame);
        Assert.Equal("Bright", LightmapSettings.lightmaps[0].lightmapColor.name);

        // Detection followed at once by loss still fires: the scream starts only at 2 s, and by 4
        // s the lightmaps are dark and light and eyes are on.
        sensor.OnHuntControllerDetected(watcher.gameObject, null);
        sensor.OnHuntControllerLost(watcher.gameObject, null);
        Assert.Equal(new[] { 2f }, Play(4f, sound)[0]);
        Assert.Equal("Dark", LightmapSettings.lightmaps[0].lightmapColor.name);
        Assert.True(light.gameObject.activeSelf && eyes.activeSelf);

        // The next round restores the bright lightmaps and hides light and eyes, and no scream
        // follows in the next 3 s.
        GameController.Instance.RoundDone(false);
        Assert.Equal("Bright", LightmapSettings.lightmaps[0].lightmapColor.name);
        Assert.False(light.gameObject.activeSelf || eyes.activeSelf);
        Assert.Empty(Play(3f, sound)[0]);
    }

    [Fact]
    public void Every_enable_restarts_the_first_animation()
    {
        var ghost = new GameObject("Ghost");
        ghost.SetActive(false);
        var animancer = ghost.AddComponent<AnimancerComponent>();
        var clip = new AnimationClip();
        ghost.AddComponent<OnEnableStartAnimation>().Set("firstAnimation", ghost.AddComponent<FirstAnimation>().Set("animancerComponent", animancer).Set("animationClip", clip));
        ghost.SetActive(true);
        Engine.Frame(Frame);
        // The clip is moved to 2 s and then replaced, so the check after re-enabling shows both a
        // switch back to it and a restart at time 0.
        animancer.Play(clip).Time = 2f;
        animancer.Play(new AnimationClip());
        ghost.SetActive(false);
        ghost.SetActive(true);
        Assert.True(animancer.IsPlaying(clip));
        Assert.Equal(0f, animancer.Play(clip).Time);
    }

    [Fact]
    public void Progress_is_saved_after_each_round_and_restored_at_start()
    {
        Engine.Frame(Frame);
        // No save file exists yet, so the score starts at 0.00%.
        Assert.Equal("0.00%", Example.Score.text);
        var shown = Example.Corridor(player);
        // Normal-door walks continue until an anomaly shows, at most 50 of them, and then the
        // anomaly door is taken, so every saved decision is correct.
        for (var round = 0; round < 50 && shown == NoAnomalie; round++)
        {
            Example.Walk(player, Example.NormalDoor);
            shown = Example.Corridor(player);
        }
        Example.Walk(player, Example.AnomalieDoor);
        var saved = JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFile));

        // The scene is rebuilt while the save file remains, and the 100.00% score is restored from
        // it.
        Engine.Clear();
        var again = Example.BuildScene();
        Engine.Frame(Frame);
        Assert.Equal("100.00%", Example.Score.text);
        Example.Walk(again, Example.NormalDoor);
        var restored = JsonUtility.FromJson<SaveData>(File.ReadAllText(SaveFile));
        // A corridor reading "Visible anomalies: X" must leave exactly one found ID, "XAnomalie".
        Assert.Equal(shown.Substring("Visible anomalies: ".Length) + "Anomalie", Assert.Single(restored.foundAnomaliesIDs));
        Assert.Equal((saved.round + 1, saved.correctDecision + 1), (restored.round, restored.correctDecision));
        // A normal round keeps the anomaly playtime unchanged while overall playtime keeps
        // growing.
        Assert.True(saved.playtimeInAnomalies > 0 && restored.playtimeInAnomalies == saved.playtimeInAnomalies);
        Assert.True(restored.overallPlaytime > saved.overallPlaytime);
    }

    [Fact]
    public void The_example_locks_the_cursor_and_plays_rounds_from_typed_choices()
    {
        Engine.Clear();
        var output = new StringWriter();
        // "maybe" is not a choice and gets the prompt; "normal" then decides the anomaly-free
        // first round correctly, and the saved JSON shows round 1 with 1 correct decision.
        Example.Play(new StringReader("maybe\nnormal\n"), output);
        var lines = output.ToString().Split('\n');
        Assert.Equal(new[] { NoAnomalie, "Type anomaly or normal.", "Correct decisions: 100.00%" }, lines[..3]);
        Assert.Contains("\"round\":1,\"correctDecision\":1", lines[4]);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }
}
