/*
 * Drives the Vienna scene through Sim and checks the start-up and screen state that cgDacota3D
 * keeps in static fields, the settings file it reads, how it switches scenarios and walks its
 * sequences, and its time formatting. Each test begins by loading the scene, because the static
 * fields carry over from one test to the next. Tests that need different settings work on a copy
 * made by Sim.Data, so the shipped data is never edited. After loading, a test steps the engine
 * with Engine.Run or Engine.Frame and reads the results from GUI texts, GUI.drawn, static fields
 * or scene objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// cgDacota3D and cgScreen: the start-up, the screens, the settings file, scenarios and sequences.
public class StartUpTests
{
	/// <summary>
	/// This is read on every access rather than cached, so it finds the component in whichever
	/// scene was loaded last.
	/// </summary>
	static cgDacota3D Dacota => Sim.Get<cgDacota3D>("Dacota3D");

	[Fact]
	public void StartUpRunsOneStageASecondAndEndsOnTheGroupScreen()
	{
		// At 1.5 s only the first stage has run, so uiCenter holds a single line and the screen
		// mode is still 21.
		Sim.Vienna(1.5f);
		var center = Sim.Get<GUIText>("uiCenter");
		Assert.Equal("Initialisation des consignes: OK\n", center.text);
		Assert.Equal(21, cgDacota3D.screenMode);
		// This brings the run to 6.7 s, when every stage line is shown but dacotaMode is still 0.
		// The next 0.4 s passes the 7 s end, which switches the mode, opens screen 22 and hides
		// the start-up texts.
		Engine.Run(5.2f);
		Assert.Equal("Initialisation des consignes: OK\nInitialisation des scenarios : OK\nInitialisation vehicule du jouer : OK\n"
			+ "Creation des objets dynamiques : OK\nInitialisation des communications : \nPort TCP/IP : Fail\nPort LPT : none\n"
			+ "Creation des objets statiques : OK\n", center.text);
		Assert.Equal(0, cgDacota3D.dacotaMode);
		Engine.Run(0.4f);
		Assert.Equal(1, cgDacota3D.dacotaMode);
		Assert.Equal(22, cgDacota3D.screenMode);
		Assert.False(center.enabled);
		Assert.False(Sim.Get<GUIText>("uiFps").enabled);
	}

	[Fact]
	public void GroupScreenShowsTheFileTextsAndTheChosenGroupOpensScreen23()
	{
		// The default 7.1 s ends on the group screen, and GUI.drawn lists what the last frame
		// drew, in order.
		Sim.Vienna();
		Assert.Equal(new[] { "box ", "label: Choisissez votre groupe", "grid of 30, 6 a row: "
			+ string.Join(", ", Enumerable.Range(1, 30).Select(i => "Groupe " + i)) + "; selected: Groupe 1", "button: Valider le groupe" }, GUI.drawn);
		// A selection without a click changes scenarioOrder but stays on the screen. The click
		// further on both sets the order and opens screen 23.
		GUI.selection = 4;
		Engine.Frame();
		Assert.Equal(4, cgDacota3D.scenarioOrder);
		GUI.selection = 1;
		GUI.click = true;
		Engine.Frame();
		Assert.Equal(2, cgDacota3D.scenarioOrder);
		Assert.Equal(23, cgDacota3D.screenMode);
		Assert.Equal(new[] { "box ", "label: Consignes", "text area: Conduisez prudemment et respectez la signalisation.\n"
			+ "Arretez-vous au point d'arrivee.\n", "button: Continuer" }, GUI.drawn);
	}

	[Fact]
	public void ScreensMissingFromTheFileKeepTheirDefaultsAndScreen30WaitsForItsButton()
	{
		// Forcing screenMode directly skips the normal flow, so each screen can be checked on its
		// own.
		Sim.Vienna();
		cgDacota3D.screenMode = 40;
		Engine.Frame();
		// Screen 40 has no entry in the file, so its texts keep their built-in defaults, spelled
		// as they stand.
		Assert.Equal(new[] { "box ", "label: Tilte 40", "text area: Text 40", "button: Message 40" }, GUI.drawn);
		cgDacota3D.screenMode = 30;
		// At current_time 0 the launch button is not drawn yet. By time 2 it is, and screen 0
		// draws nothing.
		cgDacota3D.current_time = 0;
		Engine.Frame();
		Assert.DoesNotContain("button: Lancer le scenario", GUI.drawn);
		cgDacota3D.current_time = 2;
		Engine.Frame();
		Assert.Contains("button: Lancer le scenario", GUI.drawn);
		cgDacota3D.screenMode = 0;
		Engine.Frame();
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void SettingsFileSetsTheGameTheScenarioTableAndTheStartPose()
	{
		Sim.Vienna(1.5f);
		var car = GameObject.Find("R_Player_Car").transform;
		// These are changed after the first stage, so the checks below prove that the settings
		// stage overwrote them about one second later.
		car.position = new Vector3(5, 5, 5);
		RenderSettings.fog = false;
		Engine.Run(1);
		Assert.True(RenderSettings.fog);
		Assert.Equal(0.01f, RenderSettings.fogDensity);
		Assert.Equal(0.5f, RenderSettings.ambientLight.g);
		Assert.Equal(0.8f, Dacota.sun.intensity);
		Assert.Equal("127.0.0.1", DacotaMaster.m_IPAdress);
		Assert.Equal(5005, DacotaMaster.kPort);
		Assert.True(cgDacota3D.Destroy_plotter_object);
		Assert.True(cgDacota3D.displayCarInfo);
		Assert.Equal("23_30", cgDacota3D.Screen_sequence[2]);
		Assert.Equal("03_01_02", cgDacota3D.Scenario_sequence[30]);
		Assert.Equal(8, cgDacota3D.scenario_objet_nb);
		Assert.Equal(new Vector3(-2, 2, 2), cgDacota3D.scenario_objet[4]);
		// The light table is filled from index 1, so index 0 is skipped and traffic_light_nb
		// entries are taken.
		Assert.Equal(new[] { 1, 2, 3 }, cgDacota3D.traffic_light_object.Skip(1).Take(cgDacota3D.traffic_light_nb));
		Assert.Equal(3, Dacota.nb_Scenario);
		Assert.Equal(new Vector3(-40, 1, -20), cgDacota3D.sceneario_init_pos[2]);
		Assert.Equal(new Vector3(-40, 1, 60), cgDacota3D.sceneario_end_pos[2]);
		Assert.Equal(180, cgDacota3D.sceneario_init_rot[2]);
		// The car ends at a scenario start pose, and distance_end is its straight-line distance to
		// (60, 1, -40), compared to three decimals.
		Assert.Equal(new Vector3(-25, 1, -45), car.position);
		Assert.Equal(90, car.eulerAngles.y, 3);
		Assert.Equal(Vector3.Distance(new Vector3(60, 1, -40), car.position), cgDacota3D.distance_end, 3);
	}

	[Fact]
	public void SettingsReaderSkipsTheHeaderAndLinesOutOfBounds()
	{
		// Each line tests one case. The first line is skipped as the header, and out-of-range
		// values leave fog, ambient light and volume alone. Only one light line is stored. Only
		// the scenario line at 29 is stored, and it becomes nb_Scenario 1. The start values 5 6 45
		// become position (-5, 1, -6) with rotation 45, and the end values 7 8 become (-7, 1, -8).
		var dir = Sim.Data("zGame_Play.txt", _ => "fog 1\nambientLightColor 1.5\ngeneralVolume 13\n"
			+ "Object: 22 SignPos id 9\nObject: 25 TrafficLight id 8\nObject: 1 Unknown id 7\nObject: 21 ObjectPoint id 6\n"
			+ "Scenario_start_end at 30 start 1 1 1 end 1 1\nOther_start_end at 28 start 1 1 1 end 1 1\n"
			+ "Scenario_start_end at 29 start 5 6 45 end 7 8\n");
		// A 0.1 s run stops before the settings stage, so the direct call below is the only read
		// of this file.
		Sim.Vienna(0.1f, dir);
		RenderSettings.fog = false;
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		// Slot 28 is set to zero to show that the line with another keyword does not write it.
		cgDacota3D.sceneario_init_pos[28] = Vector3.zero;
		Dacota.ReadDacotatInitFile();
		Assert.False(RenderSettings.fog);
		Assert.Equal(0.2f, RenderSettings.ambientLight.r);
		Assert.Equal(1, Dacota.generalVolume);
		Assert.Equal(1, cgDacota3D.scenario_objet_nb);
		Assert.Equal(new Vector3(21, 5, 6), cgDacota3D.scenario_objet[1]);
		Assert.Equal(1, cgDacota3D.traffic_light_nb);
		Assert.Equal(8, cgDacota3D.traffic_light_object[1]);
		Assert.Equal(1, Dacota.nb_Scenario);
		Assert.Equal(Vector3.zero, cgDacota3D.sceneario_init_pos[28]);
		Assert.Equal(new Vector3(-5, 1, -6), cgDacota3D.sceneario_init_pos[29]);
		Assert.Equal(new Vector3(-7, 1, -8), cgDacota3D.sceneario_end_pos[29]);
		Assert.Equal(45, cgDacota3D.sceneario_init_rot[29]);
	}

	[Fact]
	public void MissingSettingsFileThrowsBeforeAnyCounterIsReset()
	{
		var dir = Sim.Data("zGame_Play.txt", s => s);
		File.Delete(Path.Combine(dir, "Plugins", "zGame_Play.txt"));
		Sim.Vienna(0.1f, dir);
		cgDacota3D.scenario_objet_nb = 5;
		// The counter keeps the 5 set above, which shows the file is opened before any count is
		// reset.
		Assert.Throws<FileNotFoundException>(() => Dacota.ReadDacotatInitFile());
		Assert.Equal(5, cgDacota3D.scenario_objet_nb);
	}

	/// <summary>
	/// LINQ All is true for an object with no renderers, so such an object counts as shown.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name).GetComponentsInChildren<Renderer>().All(r => r.enabled);
	/// <summary>
	/// Hidden scenario objects are dropped to y = -1000, so their height tells whether they are
	/// hidden.
	/// </summary>
	static float Height(string name) => GameObject.Find(name).transform.position.y;

	[Fact]
	public void ChangeScenarioPlacesTheCarAndShowsOnlyThatScenariosObjects()
	{
		Sim.Vienna();
		// Scenario 2 moves the car and camera to its start pose (-40, 1, -20) facing 180. Only its
		// own objects stay visible at their heights with their scripts on; the others are dropped
		// and disabled.
		Dacota.changeScenario(2);
		var car = GameObject.Find("R_Player_Car").transform;
		Assert.Equal(new Vector3(-40, 1, -20), car.position);
		Assert.Equal(180, car.eulerAngles.y, 3);
		Assert.Equal(new Vector3(-40, 1, -20), GameObject.Find("PlayerCamera").transform.position);
		Assert.True(Shown("Sign_id2") && Shown("Obj_Pt_id_1"));
		Assert.False(Shown("Sign_id1") || Shown("Drapeau_id1") || Shown("Obj_Line_id_1"));
		Assert.Equal(-0.5f, Height("Sign_id2"));
		Assert.Equal(-1000, Height("Sign_id1"));
		Assert.True(Sim.Get<cgTrafficSign>("Sign_id2").enabled);
		Assert.False(Sim.Get<cgTrafficSign>("Sign_id1").enabled);
		Assert.Equal(-1.1f, Height("TrafficLight_id1"));
		Assert.Equal(-1000, Height("TrafficLight_id2"));
		Assert.Equal(-1000, Height("TrafficLight_id3"));
		// The expected values follow the order of the fields inside the array: dacotaMode, car,
		// human, trigger, camera, control and light modes.
		Assert.Equal(new[] { 2, 1, 1, 1, 0, 1, 1 }, new[] { cgDacota3D.dacotaMode, cgDacota3D.dynCarMode, cgDacota3D.dynHumanMode,
			cgDacota3D.triggerObjectMode, cgDacota3D.playercameraMode, cgDacota3D.playercontrolMode, cgDacota3D.trafficLightMode });
	}

	[Fact]
	public void LightsOfScenarioZeroShowEverywhereAndNegativeIdsHideOnlyInTheirScenario()
	{
		Sim.Vienna();
		// Under scenario 3 all three lights stand at -1.1, yet only light 3 keeps its script
		// enabled.
		Dacota.changeScenario(3);
		Assert.Equal(-1.1f, Height("TrafficLight_id1"));
		Assert.Equal(-1.1f, Height("TrafficLight_id2"));
		Assert.Equal(-1.1f, Height("TrafficLight_id3"));
		Assert.True(Sim.Get<cgTrafficLight>("TrafficLight_id3").enabled);
		Assert.False(Sim.Get<cgTrafficLight>("TrafficLight_id1").enabled);
		// Scenario 0 sets its own camera, control and sign modes, checked below.
		Dacota.changeScenario(0);
		Assert.Equal(2, cgDacota3D.playercameraMode);
		Assert.Equal(0, cgDacota3D.playercontrolMode);
		Assert.Equal(0, cgDacota3D.trafficSignMode);
	}

	[Fact]
	public void SequencesReadTwoDigitIdsInTurnAndRewindPastTheEnd()
	{
		Sim.Vienna(2.5f);
		// Both cursors are static, so they are zeroed to read from the first id.
		cgDacota3D.current_screen_sequence = cgDacota3D.current_scenario_sequence = 0;
		cgDacota3D.scenarioOrder = 2;
		// Order 2 reads ids in turn and starts over after the last one. For scenarios that gives
		// 2, 3, 1, then 2 again. The screen reads for the same order come from Screen_sequence[1],
		// as the edit further down shows.
		Assert.Equal(new[] { 2, 3, 1, 2 }, Enumerable.Range(0, 4).Select(_ => Dacota.GetNextScenario()));
		Assert.Equal(new[] { 30, 23, 30, 22, 30 }, Enumerable.Range(0, 5).Select(_ => Dacota.GetNextScreen()));
		cgDacota3D.current_screen_sequence = 0;
		cgDacota3D.scenarioOrder = 16;
		Assert.Equal(new[] { 23, 30, 22 }, Enumerable.Range(0, 3).Select(_ => Dacota.GetNextScreen()));
		cgDacota3D.scenarioOrder = 31;
		// An order past the table gives scenario 0. Order 0 also gives 0, yet it still moves the
		// scenario cursor to 1.
		Assert.Equal(0, Dacota.GetNextScenario());
		cgDacota3D.scenarioOrder = 0;
		Assert.Equal(0, Dacota.GetNextScenario());
		Assert.Equal(1, cgDacota3D.current_scenario_sequence);
		// A sequence that ends with its separator ends there; an empty slot gives 22 or scenario 0.
		cgDacota3D.Screen_sequence[1] = "30_23_";
		cgDacota3D.Scenario_sequence[2] = "02_03_";
		cgDacota3D.current_screen_sequence = cgDacota3D.current_scenario_sequence = 0;
		cgDacota3D.scenarioOrder = 2;
		Assert.Equal(new[] { 2, 3, 2 }, Enumerable.Range(0, 3).Select(_ => Dacota.GetNextScenario()));
		Assert.Equal(new[] { 30, 23, 22 }, Enumerable.Range(0, 3).Select(_ => Dacota.GetNextScreen()));
		cgDacota3D.Screen_sequence[1] = cgDacota3D.Scenario_sequence[2] = string.Empty;
		Assert.Equal((22, 0), (Dacota.GetNextScreen(), Dacota.GetNextScenario()));
	}

	[Fact]
	public void FormatTimeRoundsToTenthsOnce()
	{
		// A zero-second run only loads the scene, which is enough to reach both FormatTime
		// methods.
		Sim.Vienna(0);
		var control = Sim.Get<PlayerControl>("R_Player_Car");
		// Both formatters must agree. For example, 83.46 s is 1 min 23.46 s, and rounding once to
		// tenths gives 01:23.5.
		foreach (var (time, text) in new[] { (59.6f, "00:59.6"), (83.46f, "01:23.5"), (125.37f, "02:05.4") })
		{
			Assert.Equal(text, Dacota.FormatTime(time));
			Assert.Equal(text, control.FormatTime(time));
		}
	}
}
