/*
 * Shows a smoothed frame time and frame rate. Each frame blends a tenth of the new unscaled delta
 * into deltaTime, so a steady 0.02 s reads "20.0 ms (50 fps)".
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
	private Text fpsdisplaytext;

	private float deltaTime;

	public FPSDisplay()
	{
	}

	private void Awake()
	{
		this.fpsdisplaytext = base.GetComponent<Text>();
	}

	private void DisplayTime()
	{
		float msec = this.deltaTime * 1000f;
		float fps = 1f / this.deltaTime;
		this.fpsdisplaytext.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
	}

	private void Update()
	{
		this.deltaTime = this.deltaTime + (Time.unscaledDeltaTime - this.deltaTime) * 0.1f;
		this.DisplayTime();
	}
}
