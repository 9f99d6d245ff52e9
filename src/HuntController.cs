/*
 * Makes a pathfinding entity chase the player. OnPlayerDetected can be reached from a trigger
 * zone, a sensor callback or SetDetected, and it starts the hunt once: it switches animation,
 * enables objects, plays an intro sound and starts IncreaseTime. While hunting, Update steers
 * AIPath toward the player, times footstep and ambient sounds, and calls PlayerDied within one
 * unit. With onlyFollowWhenUndetected, SetDetected freezes the hunter while it is seen and swaps
 * the lightmaps between bright and dark. The parent Entity's reset event ends the hunt.
 */
using Animancer;
using Pathfinding;
using ValviTia.Anomalie;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Micosmo.SensorToolkit.Sensor;
using Micosmo.SensorToolkit;

public class HuntController : MonoBehaviour
{
    [SerializeField]
    private GameObject player;

    [SerializeField]
    private AnimancerComponent animancerComponent;

    [SerializeField]
    private AnimationClip huntAnimationClip;

    [SerializeField]
    private AnimationClip normalAnimationClip;

    [SerializeField]
    private AIPath aiPath;

    [SerializeField]
    private AudioSource initSound;

    [SerializeField]
    private AudioSource meanwhileSound;

    [SerializeField]
    private AudioSource moveSound;

    [SerializeField]
    private AudioSource stopSound;

    [SerializeField]
    private AudioClip[] meanwhileClips;

    /// <summary>
    /// When true, the hunter moves only while it is not detected, and SetDetected also starts
    /// hunting.
    /// </summary>
    [SerializeField]
    private bool onlyFollowWhenUndetected;

    /// <summary>
    /// When true, any SetDetected call, true or false, starts the hunt.
    /// </summary>
    [SerializeField]
    private bool huntingOnBecameDetected;

    [SerializeField]
    private List<GameObject> onHuntingActivateGameobjects;

    [SerializeField]
    private TriggerZone triggerZone;

    [SerializeField]
    private IncreaseTime increaseTime;

    private Entity parentEntity;

    private bool isDetected;

    private bool isHunting;

    private GameObject huntingEntity;

    /// <summary>
    /// Ambient sound timing: soundTime is the next interval. It is first the intro clip's length,
    /// then a random whole 1, 2 or 3 seconds.
    /// </summary>
    private float soundTimer;
    private float soundTime;

    /// <summary>
    /// Footsteps play every moveSoundTime seconds, each starting half a second into the clip.
    /// </summary>
    private float moveSoundTimeStart = 0.5f;
    private float moveSoundTimer;
    private float moveSoundTime = 1f;

    /// <summary>
    /// Counts down every frame. While it is positive after a stop sound, the hunter stays still and
    /// no new stop sound plays.
    /// </summary>
    private float stopSoundWaitTimer;

    private float lightmapSwitchTimer;

    void Start()
    {
        parentEntity = GetComponentInParent<Entity>();
        parentEntity.onReset += OnReset;
        if(triggerZone != null)
        {
            triggerZone.onTriggerActive += OnPlayerDetected;
        }
    }

    private void OnPlayerDetected(object sender, EventArgs e)
    {
        // Adapts the trigger event to the sensor-style signature; the arguments are not used.
        OnPlayerDetected((GameObject)null, (Sensor)null);
    }

    void Update()
    {

        stopSoundWaitTimer -= Time.deltaTime;

        if (isHunting)
        {
            if(onlyFollowWhenUndetected && isDetected)
            {
                aiPath.canMove = false;
                // Returning here skips the destination update, the sounds and the catch check
                // while the hunter is being seen.
                return;
            }

            if(aiPath.canMove && moveSound != null)
            {
                moveSoundTimer += Time.deltaTime;
                if (moveSoundTimer >= moveSoundTime)
                {
                    moveSoundTimer = 0;
                    moveSound.time = this.moveSoundTimeStart;
                    moveSound.Play();
                }
            }
            

            if(onlyFollowWhenUndetected)
            {
                // Keeps the hunter frozen for two seconds after a stop sound, even once it is no
                // longer seen.
                aiPath.canMove = stopSoundWaitTimer > 0 ? false : true;
            }
            aiPath.destination = player.transform.position;

            soundTimer += Time.deltaTime;
            if(soundTimer > soundTime)
            {
                soundTimer = 0;
                soundTime = UnityEngine.Random.Range(1, 4);
                if(meanwhileSound != null)
                {
                    // Expects meanwhileClips to be non-empty whenever meanwhileSound is set.
                    meanwhileSound.clip = meanwhileClips[UnityEngine.Random.Range(0, meanwhileClips.Length)];
                    meanwhileSound.Play();
                }
            }

            
            // The catch radius is one world unit.
            if (Vector3.Distance(player.transform.position, transform.position) < 1f)
            {
                GameController.Instance.PlayerDied();
            }
        }
    }

    public void SetDetected(bool detected)
    {
        if(onlyFollowWhenUndetected)
        {
            isDetected = detected;
            isHunting = true;
            if(detected)
            {
                if(stopSound != null && stopSoundWaitTimer <= 0f)
                {
                    stopSoundWaitTimer = 2f;
                    // moveSound is used without a null check, so setting a stop sound requires a
                    // move sound.
                    moveSound.Stop();
                    stopSound.Play();
                }
                LightmapSwitcher.Instance.SetBright();
                
            }
            else
            {
                LightmapSwitcher.Instance.SetDark();
            }
        }

        if(huntingOnBecameDetected)
        {
            OnPlayerDetected((GameObject)null, (Sensor)null);
        }
    }

    private void OnReset(object sender, EventArgs e)
    {
        isHunting = false;
        if (animancerComponent != null)
        {
            animancerComponent.Play(normalAnimationClip).Speed = 1f;
        }

        foreach(var gameobject in onHuntingActivateGameobjects)
        {
            gameobject.SetActive(false);
        }

        // Setting the destination to the agent's own position halts path following.
        aiPath.destination = aiPath.gameObject.transform.position;

        if(increaseTime != null)
        {
            increaseTime.Reset();
        }
    }

    public void OnPlayerDetected(GameObject gameObject, Sensor sensor)
    {
        // Repeated detections while already hunting do nothing.
        if (!isHunting)
        {
            if (animancerComponent != null)
            {
                animancerComponent.Play(huntAnimationClip).Speed = 1f;
            }

            isHunting = true;

            foreach (var gameobject in onHuntingActivateGameobjects)
            {
                gameobject.SetActive(true);
            }

            if (initSound != null)
            {
                initSound.Play();
                soundTimer = 0;
                soundTime = initSound.clip.length;
            }

            if(increaseTime != null)
            {
                increaseTime.StartGrowing();
            }
        }
    }
}
