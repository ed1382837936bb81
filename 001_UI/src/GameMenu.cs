/*
 * Runs the in-game HUD for one jump. On each enable it hands the menu's Wind to the jumper and
 * both moderation components, looks up input and joystick, and after half a second either
 * publishes an ad request or calls Play. Every ad outcome (finished, skipped, failed) also ends in
 * Play, which resets the controller and the HUD, resumes the game, enables input and starts sound.
 * Update redraws wind speed, approach speed, distance, the height bar and the wind wheel every
 * frame. A back press pauses and asks; the abort flag then decides, in HideAnimationFinished,
 * whether the panel menu comes back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using DralaLin.UI;
using DralaLin.Notification;
using DralaLin.Ad;
using DralaLin.Common;
using System.Collections.Generic;

public class GameMenu : SimpleMenu<GameMenu>
{
    public Text windSpeedText;
    public Text tempoText;
    public Text metersText;

    public Image windWheelImage;
    public Image heightImage;
    public Image heightBarImage;
	
	public Wind wind;
	
	public Animator tempoAnimator;
	public Animator meterAnimator;
	public Animator heightAnimator;
	public Animator windBalanceAnimator;
	
	/// <summary>
	/// Looked up again in every OnEnable, so each run binds to the current player and scene
	/// objects.
	/// </summary>
	Jumper jumper;
	InputController inputController;
	GameObject joystick;
	/// <summary>
	/// Set only by AbortGame and cleared in OnEnable, so an earlier abort never carries into the
	/// next run's HideAnimationFinished.
	/// </summary>
	bool abort;

    /// <summary>
    /// Subscribed here and unsubscribed in OnDestroy rather than per enable, so the ad handlers
    /// stay registered across enable cycles.
    /// </summary>
    void Start()
    {
        NotificationCenter.Subscribe(OnShowAdFinished, typeof(ShowAdFinishedEvent));
        NotificationCenter.Subscribe(OnShowAdSkipped, typeof(ShowAdSkippedEvent));
        NotificationCenter.Subscribe(OnShowAdFailed, typeof(ShowAdFailedEvent));
    }

    void OnEnable()
    {
		jumper = GameController.Instance.player.GetComponent<Jumper>();
		// All three consumers share this one Wind instance, which the menu also displays and
		// retunes through windUpdateRange.
		jumper.wind = wind;
		inputController = GameObject.Find("GameController").GetComponent<InputController>();
		joystick = GameObjectUtils.FindChild(GameObject.Find("Canvas"), "Joystick");
		FindObjectOfType<ApproachModeration>().wind = wind;
		FindObjectOfType<FlyBalanceModeration>().wind = wind;
		abort = false;
        StartCoroutine(StartGame());
    }

    protected override void OnDestroy()
    {
        NotificationCenter.Unsubscribe(OnShowAdFinished, typeof(ShowAdFinishedEvent));
        NotificationCenter.Unsubscribe(OnShowAdSkipped, typeof(ShowAdSkippedEvent));
        NotificationCenter.Unsubscribe(OnShowAdFailed, typeof(ShowAdFailedEvent));
    }
	
	void Update()
	{
		// Wind speed is shown in every state, with one decimal.
		windSpeedText.text = string.Format("{0:0.0}", wind.GetWindSpeed());
		if (GameController.Instance.state == GameState.start)
			tempoText.text = string.Format("{0:0.0}", jumper.speed * 3.6f);
		if (GameController.Instance.state == GameState.jump)
		{
			DisplayJumpDistance();
			// 90% of heightImage's height scaled by jumper.height * 0.11: a 200-unit image with
			// height 5 gives 200 * 0.9 * 0.55 = 99.
			float height = heightImage.rectTransform.sizeDelta.y * 0.9f * (jumper.height * 0.11f);
			heightBarImage.rectTransform.sizeDelta = new Vector2(heightBarImage.rectTransform.sizeDelta.x, height);
		}
		// Position 1 turns the wheel -45 degrees about the z axis; position -1 turns it +45.
		float rotation = jumper.position * -45.0f;
		windWheelImage.transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);
	}

    public override void OnBackPressed()
    {
		// Input is shut off before pausing; ResumeGame turns it back on, and AbortGame shuts it
		// off again with false.
		inputController.DeactivateInput(true);
		GameController.Instance.Pause();
        MessageMenu.ShowQuestion(UILocalization.Instance.Localize("PAUSE", "PAUSE"), UILocalization.Instance.Localize("CancelJump", "Möchten Sie den Sprung abbrechen?"), AbortGame, ResumeGame);
    }
	
	void AbortGame()
	{
		// Set before Close so that HideAnimationFinished passes true to SetPanelMenuActive.
		abort = true;
		GameController.Instance.AbortGame();
		inputController.DeactivateInput(false);
		StopSounds();
		Close();
	}

	void ResumeGame()
	{
		GameController.Instance.Resume();
		inputController.ActivateInput();
	}

    public void HideAnimationFinished()
    {
        MenuManager.Instance.HideAnimationFinished(Instance);
        // The panel menu comes back only after an abort; a normal end passes false.
        GameController.Instance.SetPanelMenuActive(abort);
    }
	
	IEnumerator StartGame()
	{
		// StartGame waits half a second, then hides the panel menu and picks between ad and play.
		yield return new WaitForSeconds(0.5f);
        GameController.Instance.SetPanelMenuActive(false);
        PlayOrShowAd();
	}

    void PlayOrShowAd()
    {
        // Random.value lies in [0, 1], so AdProbability 0.25 shows an ad about one run in four,
        // and 1 or more always shows one.
        if (Random.value <= GameSettings.Instance.AdProbability)
        {
            // Sound is muted for the ad; Play restarts it afterwards.
            StopSounds();
            NotificationCenter.Publish(new ShowAdEvent());
            // OnShowAdFinished will be called after the ad show
        }
        else
        {
            Play();
        }
    }
	
	void Play()
	{
		joystick.SetActive(GameSettings.Instance.Joystick);
		// Controller and HUD are reset before Resume and input activation, so the run starts from
		// cleared state.
		GameController.Instance.Reset();
		Reset();
		GameController.Instance.Resume();
		inputController.ActivateInput();
		PlaySounds();
	}
	
	public void DisplayJumpDistance()
	{
		// Called every frame during the jump: Rating recomputes the distance from the jumper's
		// world position, and the rounded value is shown.
		Rating.Instance.CalcuateJumpDistance(jumper.transform.position);
		metersText.text = string.Format("{0:0.0}", Rating.Instance.GetJumpDistanceRounded());
	}

    void PlaySounds()
    {
        AudioController.Instance.AudienceTransitionToState(AudioController.AudienceState.State1);
        AudioController.Instance.WindTransitionToState(AudioController.WindState.Default);
    }

    /// <summary>
    /// Static so PointsMenu can mute without an instance; it also mutes skis, which PlaySounds
    /// never starts.
    /// </summary>
    public static void StopSounds()
    {
        AudioController.Instance.AudienceTransitionToState(AudioController.AudienceState.Muted);
        AudioController.Instance.WindTransitionToState(AudioController.WindState.Muted);
        AudioController.Instance.SkisTransitionToState(AudioController.SkisState.Muted);
    } 

    void Reset()
    {
        windSpeedText.text = "0.0";
        tempoText.text = "0.0";
		metersText.text = "0.0";
		heightBarImage.rectTransform.sizeDelta = new Vector2(heightBarImage.rectTransform.sizeDelta.x, 0.0f);
		wind.windUpdateRange = 120.0f; // no alarm for initial approach
		tempoAnimator.gameObject.SetActive(false);
		meterAnimator.gameObject.SetActive(false);
		windBalanceAnimator.gameObject.SetActive(false);
		heightAnimator.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Narrows the range from the 120 that Reset sets; the next Reset restores 120.
	/// </summary>
	public void SetWindUpdateRange()
	{
		wind.windUpdateRange = 25.0f;
	}

    /// <summary>
    /// The Show methods activate the object before triggering; the Hide methods only trigger and
    /// leave it active until Reset deactivates all four.
    /// </summary>
    public void ShowTempo()
    {
        tempoAnimator.gameObject.SetActive(true);
        tempoAnimator.SetTrigger("Show");
    }
	
	public void HideTempo()
    {
		tempoAnimator.SetTrigger("Hide");
	}
	
    public void ShowMeter()
    {
        meterAnimator.gameObject.SetActive(true);
        meterAnimator.SetTrigger("Show");
    }
	
	public void HideMeter()
    {
		meterAnimator.SetTrigger("Hide");
	}
	
    public void ShowHeight()
    {
        heightAnimator.gameObject.SetActive(true);
        heightAnimator.SetTrigger("Show");
    }
	
	public void HideHeight()
    {
		heightAnimator.SetTrigger("Hide");
	}
    
    public void ShowWindBalance()
    {
        windBalanceAnimator.gameObject.SetActive(true);
        windBalanceAnimator.SetTrigger("Show");
    }
	
	public void HideWindBalance()
    {
		windBalanceAnimator.SetTrigger("Hide");
	}

    void OnShowAdFinished(object message)
    { 
        Play();
    }

    void OnShowAdSkipped(object message)
    { 
        Play();
    }

    void OnShowAdFailed(object message)
    { 
        // This function is called when ad display failed; the game continues.
        Play();
    }
}
