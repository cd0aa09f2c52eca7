/*
 * Each frame, writes 1 / deltaTime to this object's GUIText, e.g. 0.02 s gives "50.0".
 */
using UnityEngine;
using System;

[Serializable]
public class guiFps : MonoBehaviour
{
	private float fps;

	public void Update()
	{
		fps = 1 / Time.deltaTime;
		guiText.text = fps.ToString("#,##0.0");
	}

	public void Main()
	{
	}
}
