/*
 * Shows queued pop-up messages one at a time by fading a pair of texts and a background image in
 * and out. The static Show calls find the object named Toast and append a message with its
 * duration, which is 2 seconds by default. Update works only on the head of the queue: it fades
 * the message in, holds it, fades it out, then drops it and moves on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Toast : MonoBehaviour {
	private struct ListData
	{
		public ListData(string _message, float _seconds )
		{
			message = _message;
			seconds = _seconds;
		}
		public string message;
		public float seconds;

	}
	public Text[] text;
	public Image img;
	float timer;
	bool isFilled;
	float speed = 1;
	List<ListData> listMess = new List<ListData> ();
	public static void Show(string message){
		GameObject.Find ("Toast").GetComponent<Toast>().ShowCode (message, 2);

	}
	public static void Show(string message, float seconds){
		GameObject.Find ("Toast").GetComponent<Toast>().ShowCode (message, seconds);
	}
	// Update is called once per frame
	void Update () {
		if (listMess.Count != 0) {
			if (!isFilled) {
				SetText (listMess [0].message);
			}
			timer += Time.deltaTime;
			if (speed > 0) {
				// speed is the target alpha. It stays 1 until the message's seconds plus one have
				// passed, then 0 starts the fade-out. For 2 seconds, the fade begins at 3 s and
				// the entry is removed at 4.2 s.
				if (timer >= listMess [0].seconds+1) {
					speed = 0;							
				}
			}
			else {
				if (timer >= listMess [0].seconds+2.2f) {
					listMess.RemoveAt (0);
					isFilled = false;
					timer = 0;
					speed = 0;
				}
			}
			// Both texts take the first text's alpha, stepped toward speed at one unit per second,
			// so text needs at least two elements.
			text [0].color = text[1].color = new Color(text[0].color.r, text[0].color.g, text[0].color.b, Mathf.MoveTowards(text[0].color.a, speed, Time.deltaTime));
			img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.MoveTowards(img.color.a, speed, Time.deltaTime));
		}
	}
	private void SetMess(string message, float seconds){		
		listMess.Add (new ListData (message, seconds));

	}
	void SetText(string _text){
		foreach (Text tx in text) {
			tx.text = _text;
		}
		isFilled = true;
		speed = 1;
	}
	public void ShowCode(string message, float _seconds){
		SetMess (message, _seconds);
	}
	public void TestToast(string text){
		Show (text, 2);
	}
}
