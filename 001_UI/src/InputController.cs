using UnityEngine;

/// <summary>
/// Steuert die Eingabebefehle.
/// </summary>
public class InputController : MonoBehaviour
{

    // steuerung mit keyboard
    public bool inputKeyboard = false;
    /// <summary>
    /// Referenz auf das Spielerobjekt.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// Startkoordinaten des Spielers nach einem Neustart.
    /// </summary>
    public Transform startPosition;
    /// <summary>
    /// Referenz auf den Trigger welcher den Absprung für den Spieler steuert.
    /// </summary>
    public JumpOffPlatformTrigger jumpOffPlatformTrigger;

    //******************** Input ****************************
    /// <summary>
    /// startPosition einer Geste
    /// </summary>
    private Vector3 touchStartPosition;
    /// <summary>
    /// Input für Jumper
    /// </summary>
    private bool inputActive = false;
    /// <summary>
    /// wenn Touch auf GUI
    /// </summary>
    private bool guiTouch = false;
    /// <summary>
    /// wert für gyroskop
    /// </summary>
    private float xValue = 0;

    //********************************************************************
    private Jumper jumper;

    private Transform jumperTransform;

    private Vector2 stickPosition;

    void Awake()
    {
        jumper = player.GetComponent<Jumper>();
        jumperTransform = jumper.transform;
    }

    void FixedUpdate()
    {
        if (inputActive)
        {
            if (GameSettings.Instance.Joystick)
            {
                // Joystick input is scaled to one third before Jumper clamps it to -1..1.
                jumper.UpdatePosition(stickPosition.x * 0.33f);
            }
            else
            {
                // Tilt uses the x part of gravity, about -1 to 1.
                jumper.UpdatePosition(Input.gyro.gravity.x);
            }
        }
    }

    void Update()
    {
        // Unpause
        if (Time.timeScale < 0.9f)
        {
            // Unpause auf Android/iPhone
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    Time.timeScale = 1;
                }
            }
            // Unpause auf PC
            if (inputKeyboard && Input.GetKeyDown(KeyCode.Space))
            {
                Time.timeScale = 1;
            }
        }

        // Jumper Steuerung
        if (inputActive)
        {
            // mit touch
            if (Input.touchCount > 0)
            {
                // Only the newest touch is used.
                int tapIndex = Input.touchCount - 1;

                //wird benötigt für swipe detection(1)
                if (Input.GetTouch(tapIndex).phase == TouchPhase.Began)
                {
                    touchStartPosition = Input.GetTouch(tapIndex).position;
                }
                //wird benötigt für swipe detection(2)
                if (Input.GetTouch(tapIndex).phase == TouchPhase.Ended)
                {
                    if (guiTouch)
                    {
                        guiTouch = false;
                        return;
                    }
                    Vector3 touchEndPosition = Input.GetTouch(tapIndex).position;

                    if (inputActive)
                    {
                        // Screen y grows upward, so a move of more than 90 pixels up is a swipe up
                        // and more than 90 down a swipe down.
                        if ((touchStartPosition.y - touchEndPosition.y) < -90) //swipe up
                        {
                            SwipeUp();
                        }
                        if ((touchStartPosition.y - touchEndPosition.y) > 90) //swipe down
                        {
                            SwipeDown();
                        }
                    }
                    // A move under 50 pixels on both axes is a tap.
                    if (Mathf.Abs(touchStartPosition.x - touchEndPosition.x) < 50
                        && Mathf.Abs(touchStartPosition.y - touchEndPosition.y) < 50)
                    {
                        Touched();
                    }
                }
            }

            // mit tastatur
            if (inputKeyboard)
            {
                // Space Pressed
                if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Before the run, Space starts it like a tap; once running, it acts as the
                    // take-off swipe.
                    if (jumper.currentPhase == null) Touched();
                    else
                    {
                        CheckIfPlayerIsStucked();
                        SwipeUp();
                    }
                }
                // Return Pressed
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    SwipeDown();
                }
            }

        }
    }

    /// <summary>
    /// aktivieren Input(gyro und steuerung).
    /// </summary>
    public void ActivateInput()
    {
        Input.gyro.enabled = true;
        inputActive = true;
    }

    /// <summary>
    /// Deaktivieren des Inputs(gyro und steuerung).
    /// </summary>
    /// <param name="enableGyro"></param>
    public void DeactivateInput(bool enableGyro)
    {
        inputActive = false;
        Input.gyro.enabled = enableGyro;
    }

    private void SwipeUp()
    {
        jumpOffPlatformTrigger.Jump(jumperTransform.position);
    }

    private void SwipeDown()
    {
        if (jumper.IsFlying())
        {
            jumper.EnterLandingPosition();
        }
    }

    private void Touched()
    {
        if (jumper.currentPhase == null)
        {
            bool started = GameController.Instance.InitApproach();
            if (started)
            {
                ActivateInput();
            }

        }
        else
        {
            CheckIfPlayerIsStucked();
        }

        // Any tap also ends a pause.
        Time.timeScale = 1;
    }

    public void MoveEnd()
    {

    }

    public void Move(Vector2 position)
    {
        stickPosition = position;
    }

    private void CheckIfPlayerIsStucked()
    {
        // Toggling gravity is meant to get a jumper stuck at zero speed in the run-up moving
        // again.
        if (jumper.IsStarting() && Mathf.Approximately(jumper.speed, 0))
        {
            // Spieler ist nach der KO stkend liegen geblieben
            // ... fall will help him
            jumper.GetComponent<Rigidbody>().useGravity = false;
            jumper.GetComponent<Rigidbody>().useGravity = true;
        }
    }
}
