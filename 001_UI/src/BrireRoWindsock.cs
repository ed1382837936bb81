/*
 * Each time the object is enabled, waits a random 0 to 2 seconds and then plays the windsock
 * animation clip; disabling stops the animation.
 */
using UnityEngine;
using System.Collections;

public class BrireRoWindsock : MonoBehaviour 
{
    void OnEnable()
    {
        this.StartCoroutine (this.EnableWindsock ());
    }

    void OnDisable()
    {
        this.GetComponent<Animation> ().Stop ();
    }

    private IEnumerator EnableWindsock()
    {
        float waitTime = Random.Range (0.0f, 2.0f);
        yield return new WaitForSeconds (waitTime);

        this.GetComponent<Animation> ().Play ("BrireRo_Windsock");
    }
}
