/*
 * Blinks a Text between empty and "go to safehouse" every 0.6 s with an endless coroutine started
 * in Start; WaitForSeconds uses scaled time, so the blink freezes while Time.timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlashingTextScript : MonoBehaviour {
	
	Text flashingText;

	// Use this for initialization
	void  Start () 
	{
		flashingText = GetComponent<Text>();
		StartCoroutine(BlinkText());
	}

	void Update()
	{

	}
	
	public IEnumerator BlinkText() {
		while (true) 
		{
			flashingText.text = string.Empty;
			yield return new WaitForSeconds(0.6f);
			flashingText.text = "go to safehouse";
			yield return new WaitForSeconds(0.6f);
		}
	}
}
