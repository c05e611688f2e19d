/*
 * Holds the game's audio clips and plays them through one AudioSource: callers fetch a clip with
 * one of the getters and pass it to PlayAudio.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{

    public AudioSource ac;
    public AudioClip Footstep, FlashBang, NightVision, Speed, KeyPickup, CoinPickup, GhostActivated, GhostReady, RampageActivated, RampageReady;
    public AudioClip[] DeathSounds, DeathScreenSounds;
    

    public AudioClip Level1Music;

    public void PlayAudio(AudioClip AudioToPlay)
    {
        // PlayOneShot lets clips overlap instead of replacing the one already playing.
        ac.PlayOneShot(AudioToPlay);
    }


    public AudioClip GetLevel1Music()
    {

        return Level1Music;
    }

    public AudioClip GetFlashBangAudio()
    {
        return FlashBang;
    }

    public AudioClip GetNightVisionAudio()
    {
        return NightVision;
    }

    public AudioClip GetSpeedAudio()

    {
        return Speed;


    }

    public AudioClip GetCoinPickUp()

    {
        return CoinPickup;
    }

    public AudioClip GetKeyPickUp()

    {
        return KeyPickup;
    }

    public AudioClip GetGhostActivated()

    {
        return GhostActivated;
    }

    public AudioClip GetGhostReady()

    {
        return GhostReady;
    }

    public AudioClip GetRampageActivated()

    {
        return RampageActivated;
    }
    public AudioClip GetRampageReady()

    {
        return RampageReady;
    }

    public AudioClip GetDeathSound()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks index 0, 1 or 2;
        // the array needs at least three clips.
        return DeathSounds[Random.Range(0, 3)];
    }

    public AudioClip GetDeathScreenSound()
    {
        // Same pick as GetDeathSound, from the death screen clips.
        return DeathScreenSounds[Random.Range(0, 3)];
    }

    public AudioClip GetFootstepSound()
    {
        return Footstep;
    }

}
