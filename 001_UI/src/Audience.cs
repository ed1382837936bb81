/*
 * Starts every child Animation on a random looping clip at a random offset of up to three seconds,
 * so the crowd doesn't move in step.
 */
using UnityEngine;

public class Audience : MonoBehaviour {

    private string[] names = { "idle", "applause", "applause2", "celebration", "celebration2", "celebration3" };

    void Start () {
        Animation[] anims = base.gameObject.GetComponentsInChildren<Animation>();
        for (int i = 0; i < anims.Length; ++i)
        {
            string anim = names[Random.Range(0, names.Length)];
            anims[i].wrapMode = WrapMode.Loop;
            anims[i].GetComponent<Animation>().CrossFade(anim);
            anims[i][anim].time = Random.Range(0.0f, 3.0f);
        }
	}
}
