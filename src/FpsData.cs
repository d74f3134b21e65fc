/*
 * Reports the average frames per second since a recorded frame count and real-time start.
 */
using UnityEngine;

public class FpsData {
	public int frameCount = 0;
	public float startTime =0 ;

	public FpsData(){}

	public float FPS {
		get {
            return (Time.frameCount - this.frameCount) / (Time.realtimeSinceStartup - this.startTime);
		}
	}
}
