/*
 * Measures frame rate in a coroutine started at Start, and writes it to lbFps every frequency
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public UILabel lbFps;
	public float frequency = 0.5f;
	public int FramesPerSec { get; protected set; }


	void Start() {
		StartCoroutine(FPS());
	}

	IEnumerator FPS()
	{
		for (;;) {
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			// Real time is divided into frames counted, so 30 frames over 0.5 s gives 60 fps.
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
			lbFps.text = FramesPerSec.ToString() + " fps";

		}
	}
}
