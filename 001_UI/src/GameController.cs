/*
 * Runs one ski-jump round as a singleton MonoBehaviour. Reset plays the entering animations, stops
 * coroutines left from the previous round and arms the breathing and waiting coroutines.
 * InitApproach starts the approach only when readyForApproach is set. Otherwise it puts the jumper
 * back at the bar and sets the flag, so the next call starts. Trigger callbacks such as
 * JumpOffPlatformTriggerExited, Landed, Tumbled and TumbleLineReached advance the shared state
 * field and switch camera, ski, menu and audio cues. Coroutine handles are kept in fields so
 * AbortGame and InitApproach can stop them, and Pause and Resume freeze or restore every Animation
 * and UpdatePosAndRot in the scene.
 */
using System.Collections;
using UnityEngine;
using DralaLin.UI;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance's Awake; any later instance destroys its own GameObject instead.
	/// </summary>
	public static GameController Instance { get; private set; }

	public GameObject player;
	public GameObject playerFollow;
	public Transform cam;
    public Transform startPosition;
	public PhysicMaterial materialRunArea;
	public PhysicMaterial materialTumbled;
	public Animation animSkiLeft;
	public Animation animSkiRight;
	public UpdatePosAndRot leftSki;
	public UpdatePosAndRot rightSki;
	
	/// <summary>
	/// Current phase of the round. FlatReached, TumbleLineReached and Tumbled return early once it
	/// is tumbled, and ShowTutorial polls it to decide which hints follow.
	/// </summary>
	public GameState state;
    private Jumper jumper;
	private Animation anim;
	/// <summary>
	/// Set true by StartBreathing or by an InitApproach call that only reset the player;
	/// InitApproach starts the jump only while it is true and clears it when it does.
	/// </summary>
	private bool readyForApproach;
	private bool isPaused;
	private UpdatePosAndRot cameraScript;

	/// <summary>
	/// Handles to coroutines, kept so the same IEnumerator can later be passed to StopCoroutine.
	/// </summary>
	private IEnumerator breathingCoroutine;
    private IEnumerator playerIsWaiting;
    private IEnumerator showPoints;
    private IEnumerator delayedEnter;
    private IEnumerator showTutorial;

	private GameObject panelMenu;
	
	private void Awake()
	{
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            // The camera's Animation plays the body clips, while the position script sits on the
            // camera's parent.
            anim = cam.GetComponent<Animation>();
            jumper = player.GetComponent<Jumper>();
            cameraScript = cam.transform.parent.GetComponent<UpdatePosAndRot>();
            panelMenu = GameObject.Find("Panel Menu");
        }
    }

	void Start () {
        // The game begins frozen: every animation speed is 0 and the player is hidden until Resume
        // is called.
        Pause();
    }
    
	/* Methods for game flow */
    private void OnApplicationPause(bool paused)
    {
        if (!paused)
        {
            // Runs the message handler's initialization each time the application comes back from
            // being paused.
            GetComponent<InitializeGameMessageHandler>().Initialize();
        }
    }

    private void OnApplicationQuit()
    {
    }
    
	public bool InitApproach()
	{
		// Stops a pending StartBreathing so it cannot set readiness or start the bar audio after
		// this call has decided what to do.
		StopCoroutine(breathingCoroutine);
		
		if (readyForApproach)
		{
			state = GameState.start;
			readyForApproach = false;

			AudioController.Instance.StopBreathing();

			jumper.StartJump();
			
			// "Start" fades in first and "Approach" is queued to follow it.
			anim.CrossFade("Start", 0.5f);
			anim.CrossFadeQueued("Approach", 0.5f);

			Menu<GameMenu>.Instance.ShowTempo();
            Menu<GameMenu>.Instance.ShowWindBalance();
            Menu<GameMenu>.Instance.SetWindUpdateRange();

            AudioController.Instance.SkisTransitionToState(AudioController.SkisState.State1, 0.5f);

			// The waiting moderation at the bar is stopped once the jumper has left.
			StopCoroutine(playerIsWaiting);

			if (GameSettings.Instance.Tutorial)
			{
				showTutorial = ShowTutorial();
				StartCoroutine(showTutorial);
			}

			if (!AudioController.Instance.IsModerationPlaying())
				AudioController.Instance.PlayModeration(ModerationState.Balken_Start, 0.2f);

			return true;
		}

		// Not ready yet: jumper, camera and both skis go back to the start pose, breathing plays,
		// and the flag is set so the next call starts the approach.
		readyForApproach = true;
		
        anim.Stop();
		jumper.Reset(startPosition);
        cameraScript.Reset();
        animSkiLeft.Stop();
        animSkiRight.Stop();
        leftSki.Reset();
        rightSki.Reset();

        anim.Play("Breathing");

		PlayerIsAtTheBar();

        return false;
	}
    
	/// <summary>
	/// Begins a new round from idle: reactivates skis and player, resets rating and poses, and
	/// queues Entering, Check and Breathing on the camera.
	/// </summary>
	public void Reset()
	{
		state = GameState.idle;
		anim.Stop();

		animSkiLeft.gameObject.SetActive(true);
        animSkiRight.gameObject.SetActive(true);
      
		animSkiLeft.Stop();
		animSkiRight.Stop();
		leftSki.Reset();
		rightSki.Reset();
        cameraScript.Reset();
		
        AudioController.Instance.StopBreathing();
		
        jumper.Reset(startPosition);
		player.gameObject.SetActive(true);
		Rating.Instance.Reset();

		readyForApproach = false;

		anim.Play("Entering");
		anim.CrossFadeQueued("Check", 1);
		anim.CrossFadeQueued("Breathing", 1);

		// Example: a 3 s Entering and a 2 s Check give a 4 s wait; StartBreathing then also waits
		// until Breathing is actually playing.
		breathingCoroutine = StartBreathing(anim.GetClip("Entering").length + anim.GetClip("Check").length - 1);
		StartCoroutine(breathingCoroutine);

		animSkiLeft.Play("Entering_Ski_Left");
		animSkiRight.Play("Entering_Ski_Right");

		GameSettings.Instance.SetAdFiles();

		// Stops coroutines from the previous round before new handles are created below.
		AbortGame();

		// Waits 7 s and passes 0.1 as the chance of silence; the handle is created here but only
		// started by PlayerIsAtTheBar.
		playerIsWaiting = PlayerIsWaiting(7, .1f);
		delayedEnter = DelayedEnter(1);
		StartCoroutine(delayedEnter);
	}

	public IEnumerator StartBreathing(float delay)
	{
		yield return new WaitForSeconds(delay);
		while (!anim.IsPlaying("Breathing"))
			yield return null;

		// If nothing has happened in the meantime
		if (jumper.currentPhase == null)
		{
			PlayerIsAtTheBar();
			readyForApproach = true;
		}
    }

	private IEnumerator DelayedEnter(float delay)
	{
		yield return new WaitForSeconds(delay);

		if (GameSettings.Instance.Tutorial)
            SimpleMenu<TutorialTapMenu>.Show();

        // The moderation line depends on the number of highscore entries: none gives the beginner
        // line, 50 or more the experienced line, and 1 to 49 gives none.
        if (GameSettings.Instance.highscore.Count == 0)
            AudioController.Instance.PlayModeration(ModerationState.Balken_Beginner, 0);
        else if (GameSettings.Instance.highscore.Count >= 50)
            AudioController.Instance.PlayModeration(ModerationState.Balken_Erfahrener, 0.2f);
    }

    private IEnumerator ShowTutorial()
    {
        Time.timeScale = 0;

        if (Menu<TutorialTapMenu>.Instance != null)
            SimpleMenu<TutorialTapMenu>.Hide();

        yield return new WaitForSeconds(1.1f);

        if (Menu<TutorialTapMenu>.Instance != null)
            SimpleMenu<TutorialTapMenu>.Hide();

        SimpleMenu<TutorialTiltMenu>.Show();
        yield return new WaitForSeconds(1.2f);
        Time.timeScale = 0;

        SimpleMenu<TutorialTiltMenu>.Hide();

        // Polls every 0.1 s until the flight is over; the telemark and tilt hints follow only when
        // the round reached landing.
        while (state == GameState.start || state == GameState.jump)
            yield return new WaitForSeconds(0.1f);

        if (state == GameState.landing)
        {
            yield return new WaitForSeconds(0.4f);

            SimpleMenu<TutorialTelemarkMenu>.Show();
            yield return new WaitForSeconds(1.2f);
            Time.timeScale = 0;
            SimpleMenu<TutorialTelemarkMenu>.Hide();

            yield return new WaitForSeconds(0.6f);

            SimpleMenu<TutorialTiltMenu>.Show();
            yield return new WaitForSeconds(1.2f);
            Time.timeScale = 0;
            SimpleMenu<TutorialTiltMenu>.Hide();
        }
    }

    /// <summary>
    /// Starts the breathing audio and the timer that later plays the waiting moderation.
    /// </summary>
    private void PlayerIsAtTheBar()
    {
        AudioController.Instance.StartBreathing();

        StartCoroutine (playerIsWaiting);
    }

    private IEnumerator PlayerIsWaiting(float delay, float chanceOfSilence)
    {
        yield return new WaitForSeconds(delay);
        AudioController.Instance.PlayModeration(ModerationState.Balken_Warten, chanceOfSilence);
    }
    
    /// <summary>
    /// After the wait, stops the ski animations and sets skis and camera to their last position and
    /// rotation; Landed uses 0.3 s so the landing cross-fade starts first.
    /// </summary>
    private IEnumerator RotateAndPositionSki(float wait)
	{
        yield return new WaitForSeconds(wait);
		
		animSkiLeft.Stop();
		animSkiRight.Stop();
        leftSki.SetToLastPositionAndRotation(); 
        rightSki.SetToLastPositionAndRotation();                
        cameraScript.SetToLastPositionAndRotation();
    }
    
	/* Trigger events */
    public void FlatReached()
	{
		if (state == GameState.tumbled) return;
		// The player object is deactivated once the flat is reached.
		player.gameObject.SetActive(false);

		anim.CrossFade("LookupFlat", 0.1f);
		AudioController.Instance.SkisTransitionToState(AudioController.SkisState.State1, 2);
    }
    
	public void TumbleLineReached()
	{
		if (state == GameState.tumbled) return;
		
		// The rating is computed here for a clean run, and points appear after 7 s.
		Rating.Instance.CalcRating();
		showPoints = ShowPoints(7);
		StartCoroutine(showPoints);
        Menu<GameMenu>.Instance.HideWindBalance();
        Menu<GameMenu>.Instance.HideHeight();
    }
    
    public void JumpOffPlatformTriggerEntered()
	{
		anim.CrossFade("Flying", 1);
		cameraScript.UpdatePositionAndRotation(new Vector3(0f,.7f,0f), Vector3.zero, 1.0f);
		AudioController.Instance.PlaySkisJumpOffRamp();
    }
    
	public void JumpOffPlatformTriggerExited()
	{
		state = GameState.jump;
		// The collider gets materialRunArea once the jumper leaves the platform.
		player.GetComponent<SphereCollider>().material = materialRunArea;

        animSkiLeft.CrossFade("Departure_Ski_Left", 0.1f);
        animSkiRight.CrossFade("Departure_Ski_Right", 0.1f);

        // Flying clips are queued to follow the departure clips.
        animSkiLeft.CrossFadeQueued("Flying_Ski_Left", 0.1f);
        animSkiRight.CrossFadeQueued("Flying_Ski_Right", 0.1f);

        Menu<GameMenu>.Instance.ShowMeter();
        Menu<GameMenu>.Instance.ShowHeight();

        AudioController.Instance.WindTransitionToState(AudioController.WindState.Flying);
        AudioController.Instance.SkisTransitionToState(AudioController.SkisState.Muted, 0.1f);
    }
    
    public void Landed()
	{
		state = GameState.landing;

        Menu<GameMenu>.Instance.DisplayJumpDistance();

        anim.Play("Landing");
        anim.CrossFadeQueued("Approach", 0.5f);

        // A landing factor above 0.75 selects the telemark ski clips and the telemark moderation
        // lines below.
        if (Rating.Instance.GetLandingFactor() > .75f)
		{
            animSkiLeft.CrossFade("Telemark_Ski_Left", 0.1f);
            animSkiRight.CrossFade("Telemark_Ski_Right", 0.1f);
        }
        else
		{
            animSkiLeft.CrossFade("Landing_Ski_Left", 0.1f);
            animSkiRight.CrossFade("Landing_Ski_Right", 0.1f);
        }
		
        StartCoroutine(RotateAndPositionSki(0.3f));

        AudioController.Instance.WindTransitionToState(AudioController.WindState.Default);
        AudioController.Instance.SkisTransitionToState(AudioController.SkisState.State3, 0.1f);
        AudioController.Instance.PlaySkisLanding();
		
		// Rounded distance picks the line: under 150 is short, 210 or more is long, and anything
		// between is medium. For example, 180 gives Landung_Mittel with a 0.3 chance argument,
		// while long landings pass no chance.
		if (Rating.Instance.GetJumpDistanceRounded() < 150)
		{
			if (Rating.Instance.GetLandingFactor() > .75f)
                AudioController.Instance.PlayModeration(ModerationState.Landung_Kurz_Telemark, .4f);
            else
                AudioController.Instance.PlayModeration(ModerationState.Landung_Kurz, .4f);
        }
		else if (Rating.Instance.GetJumpDistanceRounded() >= 210f)
		{
			if (Rating.Instance.GetLandingFactor() > .75f)
                AudioController.Instance.PlayModeration(ModerationState.Landung_Weit_Telemark);
            else
                AudioController.Instance.PlayModeration(ModerationState.Landung_Weit);
        }
		else
		{
			if (Rating.Instance.GetLandingFactor() > .75f)
                AudioController.Instance.PlayModeration(ModerationState.Landung_Mittel_Telemark, .3f);
            else
                AudioController.Instance.PlayModeration(ModerationState.Landung_Mittel, .3f);
        }
    }
    
	public void Tumbled(bool ignoreState = false)
	{
        // The guard keeps a second tumble from recalculating the rating or replaying the fall
        // sound.
        if (state == GameState.tumbled) return;

        Rating.Instance.CalcRating();

        state = GameState.tumbled;

        Menu<GameMenu>.Instance.DisplayJumpDistance();

        anim.CrossFade("Tumbling", 0.1f);
		
        // Skis are hidden while tumbling; Reset turns them back on.
        animSkiLeft.gameObject.SetActive(false);
        animSkiRight.gameObject.SetActive(false);

        AudioController.Instance.PlayFallSound();

		// Points appear after 2 s here, against 7 s via TumbleLineReached.
		showPoints = ShowPoints(2);
		StartCoroutine(showPoints);

		AudioController.Instance.PlayModeration(ModerationState.Landung_Sturz, .1f);
    }

	/// <summary>
	/// Hides the HUD and shows the points menu; score moderation and clearing the tutorial and
	/// first-landing flags happen only for rounds that did not tumble.
	/// </summary>
	private IEnumerator ShowPoints(float delay)
	{
        yield return new WaitForSeconds(delay);

        if (Menu<MessageMenu>.Instance != null)
            MessageMenu.Hide();

        Menu<GameMenu>.Instance.HideTempo();
        Menu<GameMenu>.Instance.HideMeter();
        Menu<GameMenu>.Instance.HideHeight();
        Menu<GameMenu>.Instance.HideWindBalance();

        SimpleMenu<PointsMenu>.Show();

        if (state != GameState.tumbled)
		{
			if (GameSettings.Instance.Tutorial)
				GameSettings.Instance.Tutorial = false;

			if (GameSettings.Instance.FirstLanding)
			{
                GameSettings.Instance.FirstLanding = false;
				AudioController.Instance.PlayModeration(ModerationState.Wertung_Erster_Sprung);
            }
			else if (GameSettings.Instance.bestScore)
                AudioController.Instance.PlayModeration(ModerationState.Wertung_Bester_Sprung);
            else if (Rating.Instance.rankingPoints >= GameSettings.Instance.avgScore * .7f && Rating.Instance.rankingPoints <= GameSettings.Instance.avgScore * 1.3f)
                AudioController.Instance.PlayModeration(ModerationState.Wertung_Mittel);
            else if (Rating.Instance.rankingPoints < GameSettings.Instance.avgScore * .7f)
                AudioController.Instance.PlayModeration(ModerationState.Wertung_Schlecht);
        }
    }

	/// <summary>
	/// Stops each tracked coroutine whose handle has been created; the null checks cover handles
	/// not yet assigned.
	/// </summary>
	public void AbortGame()
	{
        if (showPoints != null) StopCoroutine(showPoints);
        if (delayedEnter != null) StopCoroutine(delayedEnter);
        if (showTutorial != null) StopCoroutine(showTutorial);
        if (playerIsWaiting != null) StopCoroutine(playerIsWaiting);
    }

	public void Pause()
	{
		// Speed 0 halts every Animation state in the scene, and all UpdatePosAndRot scripts are
		// disabled.
		SetPauseResume(0,false);

        player.gameObject.SetActive(false);
		isPaused = true;
    }

	public void Resume()
	{
		player.gameObject.SetActive(true);
        SetPauseResume(1f,true);
		isPaused = false;
    }
    
	private void SetPauseResume(float speed, bool enabled)
	{
		// Searches the whole scene on each call, so objects added later are included.
		Animation[] anims = FindObjectsOfType<Animation>();
		
		foreach (Animation anim in anims)
			SetAnimationSpeed(anim, 0, speed);
		
		UpdatePosAndRot[] updatePosAndRots = FindObjectsOfType<UpdatePosAndRot>();
		
		foreach(UpdatePosAndRot tmp in updatePosAndRots)
			tmp.enabled = enabled;
    }
    
	public bool IsPaused()
	{
		return isPaused;
	}

	/// <summary>
	/// Sets the speed of every state in the Animation. A negative speed also moves the state's time
	/// to length, so reverse playback begins there.
	/// </summary>
	public void SetAnimationSpeed(Animation anim, float length, float speed)
	{
		foreach (AnimationState animState in anim)
		{
			animState.speed = speed;
			
			if (speed < 0)
				animState.time = length;
		}
	}
	
	public void TumbleAir()
	{
		// Sets tumbledAir, a state that the tumbled guards in FlatReached, TumbleLineReached and
		// Tumbled do not check.
		state = GameState.tumbledAir;
		
		anim.CrossFade("Tumbling_Air", 0.5f);
		animSkiLeft.CrossFade("Tumbling_Air_Ski_Left", 0.5f);
		animSkiRight.CrossFade("Tumbling_Air_Ski_Right", 0.5f);
	}

    public void SetPanelMenuActive(bool active)
    {
        // panelMenu was looked up by the name "Panel Menu" in Awake.
        panelMenu.SetActive(active);
    }
}
