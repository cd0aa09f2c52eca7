using System;

// Message sent to the master computer: a text and a position on the ground with a heading.
[Serializable]
public class MessageData
{
	public string stringData;
	public float posX;
	public float posZ;
	public float rotY;
}
