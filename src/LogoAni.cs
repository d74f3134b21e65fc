/*
 * Plays the logo movie full screen after waiting two frames, on a black background with controls
 * hidden and aspect-fit scaling.
 */
using UnityEngine;
using System.Collections;

public class LogoAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(PlayMovie());
	}

    System.Collections.IEnumerator PlayMovie()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Handheld.PlayFullScreenMovie("logoMovie.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
    }
}
