/*
 * Checks the scene's scripts one at a time: each test builds a component, fills its serialized
 * fields by name through Set, and steps frames with Engine.Frame or Play.
 * GameController.Instance.PlayerDied and RoundDone serve as the reset points, and the tests check
 * what survives them. Sound start times from Play, object activity, positions and the lightmap
 * name are the observed results.
 */
using System.Collections.Generic;
using System.Linq;
using Animancer;
using Pathfinding;
using StarterAssets;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using ValviTia.Anomalie;
using Xunit;

public class ScriptTests : SceneTest
{
    /// <summary>
    /// Empty clips that the tests compare only by identity, checking which of them is playing.
    /// </summary>
    private readonly AnimationClip idle = new(), moves = new();

    [Fact]
    public void AnimationAnomalie_without_a_zone_shows_at_once_and_resets_to_its_start()
    {
        var painting = Example.Anomalien[0];
        var animancer = painting.GetComponent<AnimancerComponent>();
        var waypoint = new GameObject("Waypoint").transform;
        waypoint.position = new Vector3(5, 1, 5);
        // Normal state enabled with idle, anomaly clip moves, and a route of one waypoint at (5,
        // 1, 5).
        var entity = painting.GetComponentInParent<AnimationAnomalie>().Set("isEnabledNormalState", true).Set("normalAnimationClip", idle)
            .Set("anomalieAnimationClip", moves).Set("waypointSystem", Add<WaypointSystem>("Route").Set("waypoints", new List<Transform> { waypoint }));
        painting.SetActive(true);
        Engine.Frame(Frame);
        Assert.True(animancer.IsPlaying(idle));
        painting.SetActive(false);
        // With no trigger zone, activation shows the painting at once and plays moves at speed
        // 1.5.
        entity.ActivateAnomalie();
        Assert.True(painting.activeSelf && animancer.IsPlaying(moves));
        Assert.Equal(1.5f, animancer.Play(moves).Speed);

        painting.SetActive(false);
        painting.transform.position = new Vector3(0, 1, 9);
        // Death resets the entity: it is expected at (2, 1, 5), facing +x, shown and playing idle.
        GameController.Instance.PlayerDied();
        Near(new Vector3(2, 1, 5), painting.transform.position);
        Assert.True(painting.activeSelf && animancer.IsPlaying(idle));
        Near(new Vector3(1, 0, 0), painting.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void AnomalieAtTriggerWithSpawns_pushes_every_spawn_on_the_first_entry_only()
    {
        var animancer = Add<AnimancerComponent>("Shelf");
        var sound = Add<AudioSource>("Crash");
        var spawn = Add<Rigidbody>("Book");
        animancer.gameObject.AddComponent<AnomalieAtTriggerWithSpawns>().Set("triggerZone", Zone).Set("animancerComponent", animancer).Set("idle", idle)
            .Set("trigger", moves).Set("spawns", new List<GameObject> { spawn.gameObject }).Set("triggerSound", sound);
        Engine.Frame(Frame);
        Assert.True(animancer.IsPlaying(idle));
        Enter();
        Assert.True(animancer.IsPlaying(moves) && sound.isPlaying);
        // A velocity of 3 along z over one frame of 1/32 s gives the expected displacement of
        // 0.09375.
        Near(new Vector3(0, 0, 3 * Frame), spawn.transform.position);

        sound.Stop();
        // The second entry plays no sound, and the spawn's velocity remains (0, 0, 3).
        Enter();
        Assert.False(sound.isPlaying);
        Near(new Vector3(0, 0, 3), spawn.velocity);
    }

    [Fact]
    public void LateTrigger_knocks_then_breaks_and_swaps_until_the_anomalies_are_cleared()
    {
        var knock = Add<AudioSource>("Knock");
        var crash = Add<AudioSource>("Crash");
        var broken = new GameObject("Broken");
        broken.SetActive(false);
        var whole = new GameObject("Whole");
        Add<LateTrigger>("Door").Set("triggerZone", Zone).Set("activeGameObjectList", new[] { broken }).Set("deactivateGameObjectList", new[] { whole })
            .Set("doorSound", knock).Set("doorBreakSound", crash);
        Engine.Frame(Frame);
        // The player stays inside the zone for the whole 3.5 s.
        player.position = new Vector3(0, 0, 10);
        var started = Play(3.5f, knock, crash);
        // Subtracting one Frame turns Play's end-of-frame times into times since entry; the knock
        // times followed by the crash times must read 0, 1, 2, 2.5, 3.
        Assert.Equal(new[] { 0f, 1f, 2f, 2.5f, 3f }, started[0].Concat(started[1]).Select(time => time - Frame));
        Assert.True(broken.activeSelf && !whole.activeSelf);

        // Death swaps the objects back: the whole door is shown and the broken one hidden.
        GameController.Instance.PlayerDied();
        Assert.True(!broken.activeSelf && whole.activeSelf);
        Engine.Frame(Frame);
        Enter();
        Assert.True(knock.isPlaying);
        // Dying just after a new entry cancels the sequence, so nothing has swapped 3.5 s later.
        GameController.Instance.PlayerDied();
        Play(3.5f);
        Assert.True(!broken.activeSelf && whole.activeSelf);
    }

    [Fact]
    public void HuntController_hunts_from_its_zone_until_it_reaches_the_player()
    {
        var hunter = Add<AnimancerComponent>("Hunter", Example.Anomalien[0].transform.parent);
        hunter.transform.position = new Vector3(0, 0, 16);
        var path = hunter.gameObject.AddComponent<AIPath>();
        var init = Add<AudioSource>("Roar");
        // The roar lasts 1 s, and the growl is expected to start between 1 s and 1.1 s, just after
        // the roar ends.
        init.clip = new AudioClip { length = 1f };
        var (meanwhile, move) = (Add<AudioSource>("Growl"), Add<AudioSource>("Steps"));
        var claws = new GameObject("Claws");
        claws.SetActive(false);
        hunter.gameObject.AddComponent<HuntController>().Set("player", player.gameObject).Set("animancerComponent", hunter).Set("huntAnimationClip", moves)
            .Set("normalAnimationClip", idle).Set("aiPath", path).Set("initSound", init).Set("meanwhileSound", meanwhile).Set("moveSound", move)
            .Set("meanwhileClips", new[] { new AudioClip() }).Set("onHuntingActivateGameobjects", new List<GameObject> { claws }).Set("triggerZone", Zone)
            .Set("increaseTime", Add<IncreaseTime>("Growth").Set("increasingGameobject", claws));
        Engine.Frame(Frame);
        // Entering the zone starts the hunt in the same frame: hunt clip, claws shown, roar
        // playing.
        player.position = new Vector3(0, 0, 10);
        Engine.Frame(Frame);
        Assert.True(hunter.IsPlaying(moves) && claws.activeSelf && init.isPlaying);

        var started = Play(4.5f, meanwhile, move);
        Assert.InRange(started[0][0], 1f, 1.1f);
        // Play stops each source it sees playing, so steps restarting at 1, 2, 3 and 4 s show a
        // step sound once a second.
        Assert.Equal(new[] { 1f, 2f, 3f, 4f }, started[1]);
        Assert.Equal(0.5f, move.time);
        // One unit a second from z 16, from the hunt's second frame on; two growth steps.
        Assert.Equal((11.53125f, 3f), (hunter.transform.position.z, claws.transform.localScale.x));

        // One more second brings the hunter to the player; the player is reset to the origin, and
        // the hunter returns to idle with the claws hidden at scale 1.
        Play(1f);
        Near(default, player.position);
        Assert.True(hunter.IsPlaying(idle) && !claws.activeSelf && claws.transform.localScale.x == 1f);
    }

    [Fact]
    public void HuntController_in_stop_when_seen_mode_freezes_while_seen_through_SeeingYou()
    {
        var hunter = Add<AIPath>("Hunter", Example.Anomalien[0].transform.parent);
        hunter.transform.position = new Vector3(0, 0, 8);
        var stop = Add<AudioSource>("Stop");
        // onlyFollowWhenUndetected lets the hunter move only while it is not seen.
        hunter.gameObject.AddComponent<HuntController>().Set("player", player.gameObject).Set("aiPath", hunter).Set("moveSound", Add<AudioSource>("Steps"))
            .Set("stopSound", stop).Set("onlyFollowWhenUndetected", true);
        var sensor = Add<SeeingYou>("Sensor");
        Engine.Frame(Frame);
        // While seen it has stopped, plays stopSound, and the lightmaps stay bright.
        sensor.OnHuntControllerDetected(hunter.gameObject, null);
        Play(1f);
        Assert.True(stop.isPlaying && !hunter.canMove);
        Assert.Equal("Bright", LightmapSettings.lightmaps[0].lightmapColor.name);

        // Losing sight darkens the lightmaps at once, but the hunter stays at z 8 for 0.5 s; 1.5 s
        // later it has moved more than 0.5.
        sensor.OnHuntControllerLost(hunter.gameObject, null);
        Assert.Equal("Dark", LightmapSettings.lightmaps[0].lightmapColor.name);
        Play(0.5f);
        Near(new Vector3(0, 0, 8), hunter.transform.position);
        Play(1.5f);
        Assert.True(hunter.transform.position.z < 7.5f);
    }

    [Fact]
    public void IncreaseTime_grows_at_most_maxSteps_times_and_resets_fully()
    {
        var grown = new GameObject("Grown");
        // At most 2 steps of 0.5 each, one step per second.
        var growth = Add<IncreaseTime>("Growth").Set("maxSteps", 2f).Set("sizePerStep", 0.5f).Set("growStepTimer", 1f).Set("increasingGameobject", grown);
        Engine.Frame(Frame);
        growth.StartGrowing();
        Play(0.75f);
        // Reset after 0.75 s restarts the timer, so 0.75 s more still shows no growth, though 1.5
        // s have passed in all.
        growth.Reset();
        growth.StartGrowing();
        Play(0.75f);
        Near(new Vector3(1, 1, 1), grown.transform.localScale);
        // Four more seconds would allow more steps, but growth stops at 1 + 2 × 0.5 = 2.
        Play(4f);
        Near(new Vector3(2, 2, 2), grown.transform.localScale);
        growth.Reset();
        Near(new Vector3(1, 1, 1), grown.transform.localScale);
    }

    [Fact]
    public void LightFlicker_bursts_short_and_long_in_turn_every_two_seconds()
    {
        var light = Add<Light>("Lamp");
        var buzz = light.gameObject.AddComponent<AudioSource>();
        light.gameObject.AddComponent<LightFlicker>().Set("light", light).Set("audioSource", buzz);
        Engine.Frame(Frame);
        Assert.False(light.enabled);
        var sounding = new List<float>();
        // Starting at 2 * Frame makes time equal the total time elapsed, counting the frame
        // already played.
        for (var time = 2 * Frame; time <= 5f; time += Frame)
        {
            Engine.Frame(Frame);
            sounding.AddRange(buzz.isPlaying ? new[] { time } : new float[0]);
        }
        // Bursts start at 2 s and at 4 s. The first lasts 8 to 11 frames (0.25 to 0.35 s) and the
        // second 21 to 24 frames (0.65 to 0.75 s).
        Assert.Equal(new[] { 2f, 4f }, new[] { sounding.First(), sounding.First(time => time > 3f) });
        Assert.InRange(sounding.Count(time => time < 3f) * Frame, 0.25f, 0.35f);
        Assert.InRange(sounding.Count(time => time > 3f) * Frame, 0.65f, 0.75f);
    }

    [Fact]
    public void LookAtPlayer_faces_the_player_every_frame()
    {
        var statue = Add<LookAtPlayer>("Statue").Set("player", player.GetComponent<FirstPersonController>());
        player.position = new Vector3(3, 0, 0);
        Engine.Frame(Frame);
        // The player moves between two frames, so the statue must face the latest position: from
        // the origin toward (0, 0, -3) is -z.
        player.position = new Vector3(0, 0, -3);
        Engine.Frame(Frame);
        Near(new Vector3(0, 0, -1), statue.transform.rotation * Vector3.forward);
    }

    [Fact]
    public void OptionsController_keeps_one_instance_and_applies_volume_and_brightness()
    {
        var radio = Add<AudioSource>("Radio");
        radio.gameObject.SetActive(false);
        // The camera Volume's ColorAdjustments is where brightness is written, as postExposure.
        Camera.main.GetComponent<Volume>().profile.TryGet<ColorAdjustments>(out var colorAdjustments);
        Engine.Frame(Frame);
        // After the first frame both values are 0.5, and the radio is included although it is
        // inactive.
        Assert.Equal((0.5f, 0.5f), (radio.volume, colorAdjustments.postExposure.value));
        // Volume is clamped to 0..1: 2 gives 1 and -1 gives 0.
        OptionsController.Instance.SetVolume(2f);
        Assert.Equal(1f, radio.volume);
        OptionsController.Instance.SetVolume(-1f);
        Assert.Equal(0f, radio.volume);
        OptionsController.Instance.SetBrightness(0.8f);
        Assert.Equal(0.8f, colorAdjustments.postExposure.value);

        // A second OptionsController destroys its own GameObject and leaves Instance in place;
        // Unity's overloaded == makes the destroyed copy equal null.
        var copy = new GameObject("Options");
        copy.AddComponent<OptionsController>();
        Assert.True(copy == null && OptionsController.Instance != null);
    }

    [Fact]
    public void RecordDecisions_shows_the_share_of_correct_decisions_and_TextBoard_keeps_its_title()
    {
        Engine.Frame(Frame);
        foreach (var correct in new[] { true, false, true, true })
        {
            // Three correct of four decisions give 75.00%, shown with two decimals.
            RecordDecisions.Instance.AddRound(correct);
        }
        Assert.Equal("75.00%", Example.Score.text);

        var (title, end) = (Add<TMP_Text>("Title"), Add<TMP_Text>("End"));
        title.text = "Correct decisions";
        // SetText fills the middle and end parts, while the title keeps the text it already had.
        Add<TextBoard>("Board").Set("title", title).Set("middlePart", Example.Score).Set("endPart", end).SetText("3 of 4", "rounds");
        Assert.Equal(("Correct decisions", "3 of 4", "rounds"), (title.text, Example.Score.text, end.text));
    }
}
