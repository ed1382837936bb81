/*
 * Asks Unity for 60 frames per second when the scene starts.
 */
using UnityEngine;
using UnityEngine.Advertisements;


//********************************************************************
// Initialisiert den Spielstart
//********************************************************************
public class InitializeGame : MonoBehaviour
{

    //********************************************************************
    // Awake wird als erstes ausgeführt
    //********************************************************************
    void Awake()
    {
        // Set in Awake, so it applies before any Start method in the scene runs.
        Application.targetFrameRate = 60;
    }
}
