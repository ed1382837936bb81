/*
 * When any collider enters, moves both skis to one configured pose and the camera to its own pose
 * over the set durations, and can start audience and ski sound transitions. During the tutorial it
 * also shows one of three hint menus. Each hint stays up for a short delay; then the game is
 * paused by setting the time scale to zero, and the hint menu is hidden.
 */
using UnityEngine;

/// <summary>
/// Used to change player ski stance during jumps. 
/// If player enters SkiTrigger he will have a new ski and camera provided.
/// </summary>
public class SkiTrigger : MonoBehaviour
{
    public UpdatePosAndRot leftSki;
    public UpdatePosAndRot rightSki;
    public UpdatePosAndRot playerCamera;

    public Vector3 skiPosition;
    public Vector3 skiAngle;
    public Vector3 cameraPosition;
    public Vector3 cameraAngle;

    public AudioController.AudienceState audienceState;
    public float audienceTransitionTime;

    public AudioController.SkisState skiState;
    public float skiTransitionTime;
    public string tutorial;

    public float skiUpdateDuration = 0.3f;
    public float cameraUpdateDuration = 0.3f;

    /// <summary>
    /// Sets player ski angles etc, must be called when Player enter this trigger.
    /// </summary>
    /// <param name="other">The other Collider involved in this collision.</param>
    private void OnTriggerEnter(Collider other)
    {
        // Both skis get the same position and angle, so they stay parallel.
        this.leftSki.UpdatePositionAndRotation(this.skiPosition, this.skiAngle, this.skiUpdateDuration);
        this.rightSki.UpdatePositionAndRotation(this.skiPosition, this.skiAngle, this.skiUpdateDuration);

        this.playerCamera.UpdatePositionAndRotation(this.cameraPosition, this.cameraAngle, this.cameraUpdateDuration);

        // A transition time of roughly zero means this trigger requests no audience change; the
        // ski sound check below follows the same rule.
        if (!Mathf.Approximately(this.audienceTransitionTime, 0.0f))
        {
            AudioController.Instance.AudienceTransitionToState(this.audienceState, this.audienceTransitionTime);
        }

        if (!Mathf.Approximately(this.skiTransitionTime, 0.0f))
        {
            AudioController.Instance.SkisTransitionToState(this.skiState, this.skiTransitionTime);
        }
        
        if (GameSettings.Instance.Tutorial)
        {
            // Any tutorial value other than these three names shows no hint.
            switch (this.tutorial)
            {
                case "SwipeUp":
                    this.StartCoroutine(this.ShowTutorialSwipeUp());
                    break;
                case "Tilt":
                    this.StartCoroutine(this.ShowTutorialTilt());
                    break;
                case "SwipeDown":
                    this.StartCoroutine(this.ShowTutorialSwipeDown());
                    break;
            }
        }
    }

    private System.Collections.IEnumerator ShowTutorialSwipeUp()
    {
        DralaLin.UI.SimpleMenu<TutorialSwipeUpMenu>.Show();
        // WaitForSeconds counts scaled time, so the delay runs at the current game speed before
        // the pause sets timeScale to zero.
        yield return new WaitForSeconds(1.2f);
        Time.timeScale = 0.0f;
        DralaLin.UI.SimpleMenu<TutorialSwipeUpMenu>.Hide();
    }

    private System.Collections.IEnumerator ShowTutorialTilt()
    {
        DralaLin.UI.SimpleMenu<TutorialTiltMenu>.Show();
        // The tilt hint waits a shorter 0.5 seconds before pausing.
        yield return new WaitForSeconds(0.5f);
        Time.timeScale = 0.0f;
        DralaLin.UI.SimpleMenu<TutorialTiltMenu>.Hide();
    }

    private System.Collections.IEnumerator ShowTutorialSwipeDown()
    {
        DralaLin.UI.SimpleMenu<TutorialSwipeDownMenu>.Show();
        yield return new WaitForSeconds(1.2f);
        Time.timeScale = 0.0f;
        DralaLin.UI.SimpleMenu<TutorialSwipeDownMenu>.Hide();
    }
}
