/*
 * Plays skid and effect sounds only while UserPrefs.isSound is on, picking the effect clip from
 * stateClips by the SoundState's number.
 */
using UnityEngine;

public class SoundManager : SingeltonBase<SoundManager>
{
    public AudioSource skidSound;
    public AudioSource effectSound;
    /// <summary>
    /// One clip per GameManager.SoundState, in its order.
    /// </summary>
    public AudioClip[] stateClips;

    public void PlaySkidSound(bool isPlaying)
    {
        if (isPlaying && UserPrefs.isSound)
        {
            skidSound.Play();
        }
        else
        {
            // Turning sound off also stops a skid that is already playing.
            skidSound.Stop();
        }
    }

    public void PlaySound(GameManager.SoundState state)
    {
        if (UserPrefs.isSound)
        {
            // The cast follows declaration order, so LEVELSUCCESSSOUND reads stateClips[2].
            effectSound.clip = stateClips[(int)state];
            effectSound.Play();
        }
    }
}
