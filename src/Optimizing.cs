/*
 * Measures the frame rate. Update sums Time.timeScale divided by deltaTime over each
 * updateInterval, shows the mean in FPS_text and passes it to CheckFPS. CheckFPS stores ten
 * interval means; on the next call it passes their average to SendSum, which stops further checks
 * and increments stage.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
 using BrainCloud;

public class Optimizing : MonoBehaviour {
	
	public Text FPS_text;

	public float updateInterval = 5.0f;

	private float accum = 0.0f; // FPS accumulated over the interval 
	private int frames = 0;
	private float timeleft;
	 
	private float[] fps_counter = new float[10];
	private bool check_fps_bool=true;
	private int stage;

	private int triangles_max = 30000;

	void Start()
	{
		timeleft = updateInterval;
	}

	void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its own rate, e.g. a 0.02 s frame at time scale 1 adds 50; dividing the
		// sum by frames gives the mean.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f )
		{
			float fps = accum/frames;
			FPS_text.text = System.String.Format("{0:F2} FPS",fps);


			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;

			if(check_fps_bool)
				CheckFPS(fps);
		}
	}

	void CheckFPS(float _fps) {

		for(int i = 0; i < fps_counter.Length; i++) {
			// A zero slot marks an unused entry; with the default 5 s interval the tenth slot
			// fills after about 50 s and the average is sent at about 55 s.
			if(fps_counter[i] == 0) {
				fps_counter[i] = _fps;
				return;
			}	
		}

		if(fps_counter[fps_counter.Length-1] != 0) {
			float sum = 0;
			for(int i = 0; i < fps_counter.Length; i++) {
				sum += fps_counter[i];
			}
				
			SendSum(sum / 10);
		}
	}

	void SendSum(float sum) {
		check_fps_bool = false;

		stage++;
	}
}
