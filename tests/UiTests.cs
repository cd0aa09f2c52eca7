/*
 * Checks the key toggles and timed messages in uiControl and ui_message, the guiFps readout, the
 * intro camera and its switch to Vienna, and the TCP link DacotaMaster opens to a master. Press
 * sets one key and runs a frame so the scripts see it. The network tests listen on a free loopback
 * port and either point a settings copy at it or stop listening so the connection is refused.
 * netConnected is static, so it is reset after use.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The display toggles and messages, the frame rate, the intro, and the link to the master.
public class UiTests
{
	static GUIText Text(string name) => Sim.Get<GUIText>(name);

	/// <summary>
	/// One frame is enough for the scripts to read a key set just before it.
	/// </summary>
	static void Press(string key)
	{
		Input.PressKey(key);
		Engine.Frame();
	}

	[Fact]
	public void KeysToggleTheDisplaysAndJShowsTheKeyHelpWhileHeld()
	{
		Sim.Vienna();
		var ui = Sim.Get<uiControl>("UI");
		Press("f");
		Assert.True(Text("uiFps").enabled);
		Press("f");
		Assert.False(Text("uiFps").enabled);
		Press("g");
		Assert.True(Text("uiInfo").enabled && Text("uiMotorRpm").enabled && Text("uiGear").enabled && Text("uiTime").enabled && Text("uiLPT").enabled);
		Press("m");
		Assert.False(Text("uiSpeed").enabled || cgDacota3D.displayCarInfo);
		Press("k");
		Assert.True(ui.overCamera.enabled);
		Press("l");
		Assert.False(ui.sun.enabled);
		// The key help is shown only during the frame the key is down; the next frame clears it.
		Press("j");
		Assert.Equal(File.ReadAllText(Path.Combine(Sim.Shipped, "Plugins", "zKeyHelp.txt")), Text("uiCenter").text);
		Assert.True(Text("uiCenter").enabled && ui.uiBlack_infoKey.enabled);
		Engine.Frame();
		Assert.Equal("", Text("uiCenter").text);
		Assert.False(Text("uiCenter").enabled || ui.uiBlack_infoKey.enabled);
		Text("uiMessage").text = "Message";
		Engine.Run(4.1f);
		Assert.Equal("", Text("uiMessage").text);
		// The second message survives 3.8 s and is gone 0.2 s later.
		Text("uiMessage").text = "Message";
		Engine.Run(3.8f);
		Assert.Equal("Message", Text("uiMessage").text);
		Engine.Run(0.2f);
		Assert.Equal("", Text("uiMessage").text);
	}

	[Fact]
	public void FpsCounterShowsTheRateOfTheLastFrame()
	{
		Sim.Vienna(0);
		Text("uiFps").text = "";
		// Update is called directly, so the text reflects only the last frame's rate.
		Sim.Get<guiFps>("uiFps").Update();
		Assert.Equal("50.0", Text("uiFps").text);
	}

	[Fact]
	public void MessageClearsAfterSixSecondsThenThree()
	{
		Sim.Vienna(0);
		var message = Sim.Get<ui_message>("uiMessage");
		foreach (var seconds in new[] { 6f, 3f })
		{
			message.guiText.text = "Message";
			int frames = 0;
			// Counts MyUpdate calls until the text clears. The time they cover must fall 0.08 to
			// 0.12 s short of 6 s for the first message and of 3 s for the second.
			while (message.guiText.text != "")
			{
				message.MyUpdate();
				frames++;
			}
			Assert.InRange(frames * Engine.FrameTime, seconds - 0.12f, seconds - 0.08f);
		}
	}

	[Fact]
	public void IntroWobblesTheCameraThenLoadsViennaAfterThreeSeconds()
	{
		Engine.LoadLevel("Intro");
		var camera = GameObject.Find("IntroCamera").transform;
		Engine.Frame();
		// After one frame the camera is off its rest point (0, 20, -30), but by at most 1 on each
		// axis.
		var offset = camera.position - new Vector3(0, 20, -30);
		Assert.NotEqual(Vector3.zero, offset);
		Assert.True(Mathf.Abs(offset.x) <= 1 && Mathf.Abs(offset.y) <= 1 && Mathf.Abs(offset.z) <= 1);
		// After 3 s the intro is still loaded, and the following frame switches to Vienna.
		Engine.Run(3);
		Assert.Equal("Intro", Application.loadedLevelName);
		Engine.Frame();
		Assert.Equal("Vienna", Application.loadedLevelName);
	}

	[Fact]
	public void StartUpConnectsToTheMasterWhichReceivesTheSummaryAndMessages()
	{
		// Port 0 lets the system pick a free port, which is then written into the settings copy.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Sim.Vienna(6.5f, Sim.Data("zGame_Play.txt", s => s.Replace("TCP_Port 5005", "TCP_Port " + port)));
			Assert.Contains("Port TCP/IP : OK\n", Text("uiCenter").text);
			using var master = listener.AcceptTcpClient();
			master.ReceiveTimeout = 5000;
			var reader = new StreamReader(master.GetStream());
			Assert.Equal("Plotter Create", reader.ReadLine());
			Assert.Equal("Line read:20", reader.ReadLine());
			Assert.Equal("Point Object: 2/2", reader.ReadLine());
			string line;
			// ReadLine returns null at the end of the stream, so the check fails there instead of
			// looping; lines before ";0;0;0" are skipped.
			while ((line = reader.ReadLine()) != ";0;0;0")
				Assert.NotNull(line);
			DacotaMaster.Send(new MessageData { stringData = "Car", posX = 1.5f, posZ = -2, rotY = 90 });
			// Send joins the text and numbers with semicolons on one line.
			Assert.Equal("Car;1.5;-2;90", reader.ReadLine());
		}
		finally
		{
			listener.Stop();
			DacotaMaster.netConnected = false;
		}
	}

	[Fact]
	public void RefusedConnectionLeavesTheLinkDown()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		DacotaMaster.kPort = ((IPEndPoint)listener.LocalEndpoint).Port;
		// Stopping the listener leaves a known free port where the connection will be refused.
		listener.Stop();
		Sim.Vienna(0);
		DacotaMaster.m_IPAdress = "127.0.0.1";
		// netConnected is forced to true, so the check below shows that the refused connection
		// cleared it.
		DacotaMaster.netConnected = true;
		GameObject.Find("DacotaMaster").SendMessage("initConnection");
		Assert.False(DacotaMaster.netConnected);
	}
}
