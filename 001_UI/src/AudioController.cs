/*
 * Plays all game sound and commentary and is reached through the static Instance. Other scripts
 * call it to blend mixer snapshots for crowd, wind and ski noise, to fire one-shot sources, to
 * loop breathing and to queue commentator lines. Most calls do nothing while the Sound setting is
 * off; commentary instead depends on the Moderator setting. PlayModeration only enqueues a
 * randomly chosen clip, and Update drains that queue one clip at a time while the moderation
 * source is idle, so queued lines don't overlap. Breathing is driven the same way: StartBreathing
 * sets a flag, and Update keeps replaying random breath clips until StopBreathing clears it or the
 * game menu is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DralaLin.UI;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Points to the first controller to wake; it has a private setter and is not cleared when that
    /// object is destroyed.
    /// </summary>
    public static AudioController Instance { get; private set; }

    /// <summary>
    /// Each value's number is the index into windSnapshots that WindTransitionToState blends to, so
    /// that array needs at least three entries.
    /// </summary>
    public enum WindState
    {
        Muted,
        Default,
        Flying
    }

    /// <summary>
    /// Values run 0 to 9 even though State3 is declared before State2. Each number is the
    /// audienceCrowdSnapshots index used, so that array needs ten entries.
    /// </summary>
    public enum AudienceState
    {
        Muted,
        State1,
        State3 = 3,
        State2 = 2,
        State4 = 4,
        State5,
        State6,
        State7,
        State8,
        State9
    }

    /// <summary>
    /// Muted through State5 map to skisSnapshots 0 to 5.
    /// </summary>
    public enum SkisState
    {
        Muted,
        State1,
        State2,
        State3,
        State4,
        State5
    }

    /// <summary>
    /// TransitionTo blends the mixer into one of these snapshots over the given seconds; a
    /// transition time of 0 switches at once.
    /// </summary>
    public AudioMixerSnapshot[] audienceCrowdSnapshots;
    public AudioMixerSnapshot[] windSnapshots;
    public AudioMixerSnapshot[] skisSnapshots;

    /// <summary>
    /// The PlaySkis methods and PlayAudienceBigApplause skip whichever of these sources is left
    /// unassigned.
    /// </summary>
    public AudioSource jumpOffSound;
    public AudioSource landingSound;
    public AudioSource swingOffSound;
    public AudioSource[] fallSound;
    public AudioSource bigApplauseSound;

    /// <summary>
    /// DoBreathing picks a random clip from this array each time breathAudioSource falls silent, so
    /// it must not be empty while breathing is on.
    /// </summary>
    public AudioClip[] breathSound;
    public AudioSource breathAudioSource;

    /// <summary>
    /// Commentary has a source of its own, so queued lines play one after another and
    /// IsModerationPlaying can report on them.
    /// </summary>
    public AudioSource moderationAudioSource;
    /// <summary>
    /// There is one clip pool per ModerationState. PlayModeration draws uniformly from the matching
    /// pool, which must hold at least one clip; a null entry makes that call enqueue nothing.
    /// </summary>
    public AudioClip[] moderationAbsprungFruehLangsam;
    public AudioClip[] moderationAbsprungFruehSchnell;
    public AudioClip[] moderationAbsprungOptimalLangsam;
    public AudioClip[] moderationAbsprungOptimalSchnell;
    public AudioClip[] moderationAbsprungSpaetLangsam;
    public AudioClip[] moderationAbsprungSpaetSchnell;
    public AudioClip[] moderationAnlaufGut;
    public AudioClip[] moderationAnlaufMittel;
    public AudioClip[] moderationAnlaufSchlecht;
    public AudioClip[] moderationBalkenBeginner;
    public AudioClip[] moderationBalkenErfahren;
    public AudioClip[] moderationBalkenStart;
    public AudioClip[] moderationBalkenWarten;
    public AudioClip[] moderationFlugBalanceGutAufwindLeicht;
    public AudioClip[] moderationFlugBalanceGutAufwindStark;
    public AudioClip[] moderationFlugBalanceGutRueckenWindLeicht;
    public AudioClip[] moderationFlugBalanceGutRueckenWindStark;
    public AudioClip[] moderationFlugBalanceGutSeitenwindLeicht;
    public AudioClip[] moderationFlugBalanceGutSeitenwindStark;
    public AudioClip[] moderationFlugBalanceSchlechtAufwindLeicht;
    public AudioClip[] moderationFlugBalanceSchlechtAufwindStark;
    public AudioClip[] moderationFlugBalanceSchlechtRueckenWindLeicht;
    public AudioClip[] moderationFlugBalanceSchlechtRueckenWindStark;
    public AudioClip[] moderationFlugBalanceSchlechtSeitenwindLeicht;
    public AudioClip[] moderationFlugBalanceSchlechtSeitenwindStark;
    public AudioClip[] moderationLandungKurz;
    public AudioClip[] moderationLandungKurzTelemark;
    public AudioClip[] moderationLandungMittel;
    public AudioClip[] moderationLandungMittelTelemark;
    public AudioClip[] moderationLandungWeit;
    public AudioClip[] moderationLandungWeitTelemark;
    public AudioClip[] moderationLandungSturz;
    public AudioClip[] moderationWertungBesterSprung;
    public AudioClip[] moderationWertungErsterSprung;
    public AudioClip[] moderationWertungMittel;
    public AudioClip[] moderationWertungSchlecht;

    /// <summary>
    /// StartBreathing sets this and StopBreathing clears it. Update only acts on it while Sound is
    /// on, so turning sound off pauses breathing without clearing the flag.
    /// </summary>
    private bool isBreathing;
    /// <summary>
    /// Holds commentary waiting for moderationAudioSource. PlayModeration fills it,
    /// PlayModerationQueue drains one clip whenever the source is idle, and the queue is emptied
    /// when the game menu is gone.
    /// </summary>
    private Queue<AudioClip> moderationQueue = new Queue<AudioClip>();

    private void Awake()
    {
        // A second controller destroys its own object and leaves Instance on the first.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    /// <summary>
    /// Runs every frame, because neither breathing nor the queue gets a callback when a clip ends.
    /// </summary>
    void Update ()
    {
        if (GameSettings.Instance.Sound && isBreathing)
        {
            DoBreathing();
        }

        // Runs whatever the Sound setting; commentary is only filtered when it is enqueued.
        PlayModerationQueue();
    }

    /// <summary>
    /// While Sound is off, snapshot transitions are dropped, not deferred, so the mixer keeps the
    /// last snapshot it had.
    /// </summary>
    public void AudienceTransitionToState(AudienceState state, float transitionTime = 0)
    {
        if(GameSettings.Instance.Sound)
        {
            switch (state)
            {
                case AudienceState.Muted:
                    audienceCrowdSnapshots[0].TransitionTo(transitionTime);
                    break;

                case AudienceState.State1:
                    audienceCrowdSnapshots[1].TransitionTo(transitionTime);
                    break;

                case AudienceState.State2:
                    audienceCrowdSnapshots[2].TransitionTo(transitionTime);
                    break;

                case AudienceState.State3:
                    audienceCrowdSnapshots[3].TransitionTo(transitionTime);
                    break;

                case AudienceState.State4:
                    audienceCrowdSnapshots[4].TransitionTo(transitionTime);
                    break;

                case AudienceState.State5:
                    audienceCrowdSnapshots[5].TransitionTo(transitionTime);
                    break;
                case AudienceState.State6:
                    audienceCrowdSnapshots[6].TransitionTo(transitionTime);
                    break;
                case AudienceState.State7:
                    audienceCrowdSnapshots[7].TransitionTo(transitionTime);
                    break;
                case AudienceState.State8:
                    audienceCrowdSnapshots[8].TransitionTo(transitionTime);
                    break;
                case AudienceState.State9:
                    audienceCrowdSnapshots[9].TransitionTo(transitionTime);
                    break;
            }
        }
    }

    /// <summary>
    /// AudioSource.Play starts from the beginning, so calling this again restarts an applause
    /// already playing.
    /// </summary>
    public void PlayAudienceBigApplause()
    {
        if (GameSettings.Instance.Sound)
        {
            if (bigApplauseSound)
            {
                bigApplauseSound.Play();
            }
        }
    }

    /// <summary>
    /// For example, WindTransitionToState(WindState.Flying, 2) blends to windSnapshots[2] over two
    /// seconds.
    /// </summary>
    public void WindTransitionToState(WindState state, float transitionTime = 0)
    {
        if (GameSettings.Instance.Sound)
        {
            switch (state)
            {
                case WindState.Muted:
                    windSnapshots[0].TransitionTo(transitionTime);
                    break;

                case WindState.Default:
                    windSnapshots[1].TransitionTo(transitionTime);
                    break;

                case WindState.Flying:
                    windSnapshots[2].TransitionTo(transitionTime);
                    break;
            }
        }
    }

    /// <summary>
    /// Only raises the flag; the first breath starts on the next Update, and only if Sound is on.
    /// </summary>
    public void StartBreathing()
    {
        isBreathing = true;
    }

    /// <summary>
    /// A new random breath starts only after the previous one ends, so breaths never overlap.
    /// </summary>
    private void DoBreathing()
    {
        if(breathAudioSource.isPlaying)
        {
            // The menu check runs only while a breath is playing; once the game menu is gone,
            // breathing is switched off instead of restarted.
            if (Menu<GameMenu>.Instance == null)
            {
                StopBreathing();
            }
            return;
        }

        // With an int upper bound, Random.Range picks indices 0 to Length-1.
        breathAudioSource.clip = breathSound[Random.Range(0, breathSound.Length)];
        breathAudioSource.Play();
    }

    /// <summary>
    /// Also stops the current breath at once, so none is left playing after the flag is cleared.
    /// </summary>
    public void StopBreathing()
    {
        isBreathing = false;

        breathAudioSource.Stop();
    }


    /// <summary>
    /// Like the other transitions, this does nothing while Sound is off.
    /// </summary>
    public void SkisTransitionToState(SkisState state, float transitionTime = 0)
    {
        if (GameSettings.Instance.Sound)
        {
            switch (state)
            {
                case SkisState.Muted:
                    skisSnapshots[0].TransitionTo(transitionTime);
                    break;

                case SkisState.State1:
                    skisSnapshots[1].TransitionTo(transitionTime);
                    break;

                case SkisState.State2:
                    skisSnapshots[2].TransitionTo(transitionTime);
                    break;

                case SkisState.State3:
                    skisSnapshots[3].TransitionTo(transitionTime);
                    break;

                case SkisState.State4:
                    skisSnapshots[4].TransitionTo(transitionTime);
                    break;

                case SkisState.State5:
                    skisSnapshots[5].TransitionTo(transitionTime);
                    break;
            }
        }
    }

    /// <summary>
    /// The one source is restarted on each call, so rapid calls don't layer the sound.
    /// </summary>
    public void PlaySkisJumpOffRamp()
    {
        if (GameSettings.Instance.Sound)
        {
            if (jumpOffSound)
            {
                jumpOffSound.Play();
            }
        }
    }

    public void PlaySkisLanding()
    {
        if (GameSettings.Instance.Sound)
        {
            if (landingSound)
            {
                landingSound.Play();
            }
        }

    }

    public void PlaySkisSwingOff()
    {
        if (GameSettings.Instance.Sound)
        {
            if (swingOffSound)
            {
                swingOffSound.Play();
            }
        }
    }

    /// <summary>
    /// Plays one source picked at random from fallSound, which must not be empty.
    /// </summary>
    public void PlayFallSound()
    {
        if (GameSettings.Instance.Sound)
        {
            fallSound[Random.Range(0, fallSound.Length)].Play();
        }
    }

    /// <summary>
    /// The Moderator setting gates this, not Sound. chanceOfSilence is the chance of staying quiet:
    /// 0 always enqueues, and 0.3 drops about three calls in ten.
    /// </summary>
    public void PlayModeration(ModerationState state, float chanceOfSilence = 0)
    {
        if(!GameSettings.Instance.Moderator || Random.value < chanceOfSilence)
        {
            return;
        }

        // Stays null for any state without a case below, so such states enqueue nothing.
        AudioClip moderationClip = null;

        switch(state)
        {
            case ModerationState.Absprung_Frueh_Langsam:
                moderationClip = moderationAbsprungFruehLangsam[Random.Range(0, moderationAbsprungFruehLangsam.Length)];
                break;

            case ModerationState.Absprung_Frueh_Schnell:
                moderationClip = moderationAbsprungFruehSchnell[Random.Range(0, moderationAbsprungFruehSchnell.Length)];
                break;

            case ModerationState.Absprung_Optimal_Langsam:
                moderationClip = moderationAbsprungOptimalLangsam[Random.Range(0, moderationAbsprungOptimalLangsam.Length)];
                break;

            case ModerationState.Absprung_Optimal_Schnell:
                moderationClip = moderationAbsprungOptimalSchnell[Random.Range(0, moderationAbsprungOptimalSchnell.Length)];
                break;

            case ModerationState.Absprung_Spaet_Langsam:
                moderationClip = moderationAbsprungSpaetLangsam[Random.Range(0, moderationAbsprungSpaetLangsam.Length)];
                break;

            case ModerationState.Absprung_Spaet_Schnell:
                moderationClip = moderationAbsprungSpaetSchnell[Random.Range(0, moderationAbsprungSpaetSchnell.Length)];
                break;

            case ModerationState.Anlauf_Gut:
                moderationClip = moderationAnlaufGut[Random.Range(0, moderationAnlaufGut.Length)];
                break;

            case ModerationState.Anlauf_Mittel:
                moderationClip = moderationAnlaufMittel[Random.Range(0, moderationAnlaufMittel.Length)];
                break;

            case ModerationState.Anlauf_Schlecht:
                moderationClip = moderationAnlaufSchlecht[Random.Range(0, moderationAnlaufSchlecht.Length)];
                break;

            case ModerationState.Balken_Beginner:
                moderationClip = moderationBalkenBeginner[Random.Range(0, moderationBalkenBeginner.Length)];
                break;

            case ModerationState.Balken_Erfahrener:
                moderationClip = moderationBalkenErfahren[Random.Range(0, moderationBalkenErfahren.Length)];
                break;

            case ModerationState.Balken_Start:
                moderationClip = moderationBalkenStart[Random.Range(0, moderationBalkenStart.Length)];
                break;

            case ModerationState.Balken_Warten:
                moderationClip = moderationBalkenWarten[Random.Range(0, moderationBalkenWarten.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Aufwind_Leicht:
                moderationClip = moderationFlugBalanceGutAufwindLeicht[Random.Range(0, moderationFlugBalanceGutAufwindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Aufwind_Stark:
                moderationClip = moderationFlugBalanceGutAufwindStark[Random.Range(0, moderationFlugBalanceGutAufwindStark.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Rueckenwind_Leicht:
                moderationClip = moderationFlugBalanceGutRueckenWindLeicht[Random.Range(0, moderationFlugBalanceGutRueckenWindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Rueckenwind_Stark:
                moderationClip = moderationFlugBalanceGutRueckenWindStark[Random.Range(0, moderationFlugBalanceGutRueckenWindStark.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Seitenwind_Leicht:
                moderationClip = moderationFlugBalanceGutSeitenwindLeicht[Random.Range(0, moderationFlugBalanceGutSeitenwindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Gut_Seitenwind_Stark:
                moderationClip = moderationFlugBalanceGutSeitenwindStark[Random.Range(0, moderationFlugBalanceGutSeitenwindStark.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Aufwind_Leicht:
                moderationClip = moderationFlugBalanceSchlechtAufwindLeicht[Random.Range(0, moderationFlugBalanceSchlechtAufwindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Aufwind_Stark:
                moderationClip = moderationFlugBalanceSchlechtAufwindStark[Random.Range(0, moderationFlugBalanceSchlechtAufwindStark.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Rueckenwind_Leicht:
                moderationClip = moderationFlugBalanceSchlechtRueckenWindLeicht[Random.Range(0, moderationFlugBalanceSchlechtRueckenWindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Rueckenwind_Stark:
                moderationClip = moderationFlugBalanceSchlechtRueckenWindStark[Random.Range(0, moderationFlugBalanceSchlechtRueckenWindStark.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Seitenwind_Leicht:
                moderationClip = moderationFlugBalanceSchlechtSeitenwindLeicht[Random.Range(0, moderationFlugBalanceSchlechtSeitenwindLeicht.Length)];
                break;

            case ModerationState.Flug_Balance_Schlecht_Seitenwind_Stark:
                moderationClip = moderationFlugBalanceSchlechtSeitenwindStark[Random.Range(0, moderationFlugBalanceSchlechtSeitenwindStark.Length)];
                break;

            case ModerationState.Landung_Kurz:
                moderationClip = moderationLandungKurz[Random.Range(0, moderationLandungKurz.Length)];
                break;

            case ModerationState.Landung_Kurz_Telemark:
                moderationClip = moderationLandungKurzTelemark[Random.Range(0, moderationLandungKurzTelemark.Length)];
                break;

            case ModerationState.Landung_Mittel:
                moderationClip = moderationLandungMittel[Random.Range(0, moderationLandungMittel.Length)];
                break;

            case ModerationState.Landung_Mittel_Telemark:
                moderationClip = moderationLandungMittelTelemark[Random.Range(0, moderationLandungMittelTelemark.Length)];
                break;

            case ModerationState.Landung_Sturz:
                moderationClip = moderationLandungSturz[Random.Range(0, moderationLandungSturz.Length)];
                break;

            case ModerationState.Landung_Weit:
                moderationClip = moderationLandungWeit[Random.Range(0, moderationLandungWeit.Length)];
                break;

            case ModerationState.Landung_Weit_Telemark:
                moderationClip = moderationLandungWeitTelemark[Random.Range(0, moderationLandungWeitTelemark.Length)];
                break;

            case ModerationState.Wertung_Bester_Sprung:
                moderationClip = moderationWertungBesterSprung[Random.Range(0, moderationWertungBesterSprung.Length)];
                break;

            case ModerationState.Wertung_Erster_Sprung:
                moderationClip = moderationWertungErsterSprung[Random.Range(0, moderationWertungErsterSprung.Length)];
                break;

            case ModerationState.Wertung_Mittel:
                moderationClip = moderationWertungMittel[Random.Range(0, moderationWertungMittel.Length)];
                break;

            case ModerationState.Wertung_Schlecht:
                moderationClip = moderationWertungSchlecht[Random.Range(0, moderationWertungSchlecht.Length)];
                break;
        }

        // Enqueuing instead of playing lets a line requested during another one wait its turn
        // instead of cutting it off.
        if(moderationClip != null)
        {
            moderationQueue.Enqueue(moderationClip);
        }
    }

    /// <summary>
    /// Starts at most one clip per frame, and only when the source is idle.
    /// </summary>
    void PlayModerationQueue()
    {
        if(moderationQueue.Count > 0 && !moderationAudioSource.isPlaying)
        {
            // With no game menu left, every pending line is dropped, so old commentary doesn't
            // play later.
            if (Menu<GameMenu>.Instance == null)
            {
                moderationQueue.Clear();
                return;
            }

            // The clip is only swapped while the source is idle, so the line in progress is never
            // cut short.
            moderationAudioSource.clip = moderationQueue.Dequeue();
            moderationAudioSource.Play();
        }
    }

    /// <summary>
    /// Reports only the clip that is playing now; between clips, with lines still queued, it can
    /// return false.
    /// </summary>
    public bool IsModerationPlaying()
    {
        return moderationAudioSource.isPlaying;
    }
}
