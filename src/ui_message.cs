/*
 * When something calls MyUpdate, any non-empty message counts down and is cleared. The first
 * message lasts about 6 seconds, and later ones about 3, because the timer resets to 3.
 */
using UnityEngine;
using System;

[Serializable]
public class ui_message : MonoBehaviour
{
	private float timeLeft = 6;

	public void MyUpdate()
	{
		if (guiText.text != string.Empty)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0.1f)
			{
				timeLeft = 3;
				guiText.text = string.Empty;
			}
		}
	}

	public void Main()
	{
	}
}
