/*
 * Plays random clips from the list on the attached AudioSource in a coroutine loop, with idle gaps
 * between them. PlayRandomClip restarts the loop, Reset clears the played count so the next loop
 * again waits firstIdleSeconds, and Stop ends the loop and the current clip. playCount caps the
 * clips counted since the last Reset; zero or less means no cap.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

[RequireComponent(typeof(AudioSource))]
public class Sounds : MonoBehaviour
{
    public AudioClip[] clips;
    public int playCount;
    public float firstIdleSeconds;
    public float minIdleSeconds;
    public float maxIdleSeconds;
    private AudioSource audioSource;

    /// <summary>
    /// Counts clips across loops; only Awake and Reset set it back to zero.
    /// </summary>
    private int countPlayed = 0;

    private IEnumerator playCoroutine = null;

    private void Awake()
    {
        this.audioSource = this.GetComponent<AudioSource>();
        this.countPlayed = 0;
    }
    
    private IEnumerator Play(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);

            // A clip is chosen and counted even when sound is off or the game is paused, so silent
            // turns still use up playCount.
            this.audioSource.clip = this.clips[Random.Range(0, this.clips.Length)];

            if (GameSettings.Instance.Sound)
            {
                if(!GameController.Instance.IsPaused())
                    this.audioSource.Play();                
            }

            this.countPlayed++;
            if (this.playCount > 0 && this.countPlayed >= this.playCount)
            {
                break;
            }

            // Playback is not awaited, so the next delay adds the clip length to a random idle
            // gap; a 2 s clip with an idle range of 1 to 3 s gives a 3 to 5 s wait.
            delay = audioSource.clip.length + Random.Range(this.minIdleSeconds, this.maxIdleSeconds);
        }
    }
    
    /// <summary>
    /// The first call waits firstIdleSeconds; later calls start a new loop after a random idle gap.
    /// A loop still running is stopped first.
    /// </summary>
    public void PlayRandomClip()
    {
        if (this.playCoroutine != null)
        {
            this.StopCoroutine(this.playCoroutine);
        }
        if (this.countPlayed == 0)
        {
            this.playCoroutine = this.Play(this.firstIdleSeconds);
        }
        else
        {
            this.playCoroutine = this.Play(Random.Range(this.minIdleSeconds, this.maxIdleSeconds));
        }

        this.StartCoroutine(playCoroutine);
    }

    public void Stop()
    {
        if (this.audioSource != null && this.playCoroutine != null)
        {
            // Stops the running loop.
            this.StopCoroutine(this.playCoroutine);
            this.audioSource.Stop();
        }
    }

    public void Reset()
    {
        this.countPlayed = 0;
        this.PlayRandomClip();
    }

    /// <summary>
    /// Plays the chosen clip at once, outside the loop and only when sound is on; clipIndex must
    /// lie within clips.
    /// </summary>
    public void PlaySimple(int clipIndex)
    {
        if (GameSettings.Instance.Sound)
        {
            this.audioSource.clip = this.clips[clipIndex];
            this.audioSource.Play();
        }
    }
}
