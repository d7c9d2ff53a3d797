/*
 * Shows a frame rate on the attached Text in debug builds only, averaging frames over a window of
 * real time and rewriting the label each time the window fills.
 */
using UnityEngine;
using UnityEngine.UI;
 
[RequireComponent(typeof(Text))]
public class FpsCounter : MonoBehaviour
{
	public float measureInterval;
 
	private Text label;
 
	private int frames;
	private float accumulatedTime;
	private float previousMeasureTime;
 
	private void Awake()
	{
		// Release builds remove the whole GameObject, so the counter never runs there.
		if (!Debug.isDebugBuild)
			Destroy(gameObject);
 
	}
 
	private void Start()
	{
		label = GetComponent<Text>();
		if (measureInterval <= 0f)
			measureInterval = 0.5f;
	}
 
	private void Update()
	{
		++frames;
		accumulatedTime += Time.realtimeSinceStartup - previousMeasureTime;
		previousMeasureTime = Time.realtimeSinceStartup;
 
		if (accumulatedTime >= measureInterval)
		{
			// For example, 30 frames in 0.5 s gives 60; the cast drops any fraction.
			int fps = (int)(frames / accumulatedTime);
			label.text = "Fps " + fps;
			accumulatedTime = 0f;
			frames = 0;
		}
	}
}
