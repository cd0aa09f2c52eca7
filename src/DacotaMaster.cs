using System;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

// Link to the master computer over TCP/IP; the script of the object "DacotaMaster".
[Serializable]
public class DacotaMaster : MonoBehaviour
{
	// Set from Adresse_IP and TCP_Port in zGame_Play.txt.
	public static string m_IPAdress;
	public static int kPort;
	public static bool netConnected = false;
	public static bool lptConnected = false;
	static TcpClient client;

	public void initConnection ()
	{
		try
		{
			client = new TcpClient (m_IPAdress, kPort);
			netConnected = true;
		}
		catch (SocketException)
		{
			netConnected = false;
		}
	}

	// One line a message: the text, then posX, posZ and rotY, separated by ';'.
	public static void Send (MessageData msg)
	{
		byte[] data = Encoding.UTF8.GetBytes (msg.stringData + ";" + msg.posX + ";" + msg.posZ + ";" + msg.rotY + "\n");
		client.GetStream ().Write (data, 0, data.Length);
	}
}
