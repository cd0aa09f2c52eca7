/*
 * Sways the object around its start position with smoothed random offsets scaled per axis, then
 * loads "Vienna" once the frame count times the current frame time exceeds three.
 */
using UnityEngine;
using System;

[System.Serializable]
public class initGame : MonoBehaviour {

	int i = -1;
	public Transform startPosition;
	public float speed = 1.0f;
	public Vector3 range = new Vector3(1.0f,1.0f,1.0f);
	Perlin noise = new Perlin();
	Vector3 position;

	// Use this for initialization
	public void Start () {
		position = transform.position;
	}
	
	// Update is called once per frame
	public void Update () {
		transform.position = position + Vector3.Scale(SmoothRandom.GetVector3(speed),range);
		i ++;
		if (i * Time.deltaTime > 3) Application.LoadLevel("Vienna");
	}
	
	public void Main()
	{
	}
}
