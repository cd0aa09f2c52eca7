/*
 * Tests the scenery built by Sim.Vienna from the plotter and waypoint files, or from replacement
 * files made with Sim.Data. The tests check which objects get clones and under what names, their
 * positions, angles, colours, fields and visibility. They also check the routes cgWayPoint gives
 * out. Other tests call the autonomous car, pedestrian, ball, traffic light and sign scripts
 * directly or run frames and read back their state. cgWayPoint keeps a route position between
 * calls, so the order of the GetNextWayPoint calls matters.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The plotter's static scenery, the routes and dynamic objects, and the scripts cloned onto them.
public class SceneryTests
{
	/// <summary>
	/// True only if every renderer on the object and its children is enabled. An object with no
	/// renderers counts as shown, because All on an empty array is true.
	/// </summary>
	static bool Shown(string name) => GameObject.Find(name).GetComponentsInChildren<Renderer>().All(r => r.enabled);
	/// <summary>
	/// Takes the material name of the first renderer found; it throws if the object has none.
	/// </summary>
	static string Colour(string name) => GameObject.Find(name).GetComponentsInChildren<Renderer>()[0].material.name;

	[Fact]
	public void PlotterFileClonesTheStaticSceneryAndLogsASummary()
	{
		var log = new StringWriter();
		var console = Console.Out;
		// The console is captured to read the reader's summary, and restored in finally so that a
		// failing load does not leave later output captured.
		Console.SetOut(log);
		try { Sim.Vienna(6.5f); }
		finally { Console.SetOut(console); }
		// The pairs agree with the asserts below: StreetLight 2/1 goes with StreetLight_id1
		// missing and StreetLight_id2 present.
		Assert.Contains("Plotter Create\nLine read:20\nPoint Object: 2/2\nLine Object: 2/2\nStreetLight: 2/1\n"
			+ "OtherObject: 1/1\nTraffic_Light: 4/4\nTraffic_Sign: 2/2\n", log.ToString());
		Assert.False(Shown("Obj_Pt_id_1"));
		Assert.True(Shown("Obj_Pt_id_2"));
		Assert.Equal(new Vector3(15, -0.1f, 10), GameObject.Find("Obj_Pt_id_2").transform.position);
		Assert.Equal(90, GameObject.Find("Obj_Line_id_1").transform.eulerAngles.y, 3);
		Assert.Equal("car_red", Colour("Obj_Line_id_1"));
		Assert.False(Shown("Drapeau_id1"));
		Assert.Null(GameObject.Find("StreetLight_id1"));
		Assert.NotNull(GameObject.Find("StreetLight_id2"));
		var light = Sim.Get<cgTrafficLight>("TrafficLight_id1");
		Assert.Equal((1, 1, 30), (light.Id, light.Special_Tr_Light_State, light.TriggerDistance));
		Assert.Equal(new Vector3(10, -1.1f, 20), light.transform.position);
		Assert.Equal(120, light.transform.eulerAngles.y, 3);
		// TrafficLight_id4 exists, but without its traffic light script, rigidbody or collider.
		var stripped = GameObject.Find("TrafficLight_id4");
		Assert.Null(stripped.GetComponent<cgTrafficLight>());
		Assert.Null(stripped.rigidbody);
		Assert.Null(stripped.collider);
		var sign = Sim.Get<cgTrafficSign>("Sign_id1");
		Assert.Equal((11, 1, 35), (sign.SigneType, sign.Id, sign.TriggerDistance));
		Assert.Equal(-0.5f, sign.transform.position.y);
		Assert.Equal(45, sign.transform.eulerAngles.y, 3);
		// The sign's script is disabled and none of its renderers are enabled.
		Assert.False(sign.enabled || Shown("Sign_id1"));
		var plotter = Sim.Get<cgPlotter>("Plotter");
		// The plotter's prefab fields test false, as an unset or destroyed Object does.
		Assert.False(plotter.Traffic_Sign || plotter.Obj_Pt[0] || plotter.Obj_Line[19]);
	}

	[Fact]
	public void PlotterCountsOnlyPointLinesAndThinsPointsOutsideTypes6To18()
	{
		// Five point lines, one of them before the modulo line, plus a Drapeau line.
		var dir = Sim.Data("zPlotter.txt", _ => "ObjectPoint: 1 1 1 9 0 0\nmodulo_point_object 2\nObjectPoint: 1 1 1 1 0 0\n"
			+ "ObjectPoint: 2 2 1 2 0 0\nObjectPoint: 3 3 6 3 0 0\nObjectPoint: 4 4 37 4 0 0\nDrapeau: 1 2 3 4 5 6\n");
		Sim.Vienna(0.1f, dir);
		var plotter = Sim.Get<cgPlotter>("Plotter");
		plotter.Obj_Pt[5] = plotter.Obj_Pt[0];
		plotter.SendMessage("ReadPlotterFile");
		// Of the point lines only ids 2 and 3 end up with objects, matching the load count of 2.
		Assert.Equal((4, 2), (plotter.nb_pt_Object, plotter.nb_pt_Object_load));
		Assert.Null(GameObject.Find("Obj_Pt_id_9") ?? GameObject.Find("Obj_Pt_id_1") ?? GameObject.Find("Obj_Pt_id_4"));
		Assert.NotNull(GameObject.Find("Obj_Pt_id_2"));
		Assert.NotNull(GameObject.Find("Obj_Pt_id_3"));
	}

	[Fact]
	public void WaypointFileMakesRoutesAndClonesCarsHumansAndBalls()
	{
		Sim.Vienna(4.5f);
		var car = Sim.Get<cgVehicule>("DynamicCar_2");
		Assert.Equal((2, 2.1f, 2, 0, false), (car.car_id, car.wheelForce, car.carType, car.scenario_id, car.hasTriggable));
		Assert.Equal(new Vector3(-10, 0, -30), car.transform.position);
		var triggered = Sim.Get<cgVehicule>("DynamicCar_3");
		Assert.Equal((2, true, 30f), (triggered.scenario_id, triggered.hasTriggable, triggered.TriggerDistance));
		Assert.Equal("car_red", Colour("DynamicCar_2"));
		Assert.Equal("car_blue", Colour("DynamicCar_3"));
		Assert.All(GameObject.Find("DynamicCar_2").GetComponentsInChildren<AudioSource>(), a => Assert.Equal((0.9f, 5.1f), (a.volume, a.rolloffFactor)));
		var human = Sim.Get<cgHuman>("Human_5");
		Assert.Equal((5, 2.1f, 0), (human.human_id, human.speed, human.scenario_id));
		var ball = Sim.Get<cgTriggerObject>("Human_47");
		Assert.Equal((47, 2.5f, 2), (ball.object_id, ball.speed, ball.scenario_id));
		Assert.False(Shown("Human_47"));
		Assert.True(Shown("Human_49"));
		// Car 2's route has three points. Each GetNextWayPoint call moves one step and wraps back
		// to the first point after the last.
		Assert.Equal(new Vector3(-10, 0.01f, -30), cgWayPoint.GetInitPosition("Car", 2));
		Assert.Equal(new Vector3(-10, 0.01f, 30), cgWayPoint.GetNextWayPoint("Car", 2));
		Assert.Equal(new Vector3(30, 0.01f, 30), cgWayPoint.GetNextWayPoint("Car", 2));
		Assert.Equal(new Vector3(-10, 0.01f, -30), cgWayPoint.GetNextWayPoint("Car", 2));
		Assert.Equal(new Vector3(25, 0.01f, 20), cgWayPoint.GetNextWayPoint("Human", 5));
		// Like GetInitPosition, an id with no route gives the origin.
		Assert.Equal(Vector3.zero, cgWayPoint.GetNextWayPoint("Car", 4));
		Assert.Equal(Vector3.zero, cgWayPoint.GetNextWayPoint("Human", 6));
		// The dynamic object slot reads false, as an unset or destroyed Object does.
		Assert.False(Sim.Get<cgWayPoint>("Waypoint").Dynamic_Object[2]);
	}

	[Fact]
	public void WaypointReaderThinsUntriggeredCarsSkipsListedIdsAndFarScenarios()
	{
		// Cars 5, 4, 6 and 7 share scenario 0, car 8 has scenario 101 and car 9 scenario 3; the
		// modulo lines come before them.
		var dir = Sim.Data("zWaypoint.txt", _ => "header\nmodulo_dynamic_car 2\nmodulo_dynamic_human 0\n"
			+ string.Concat(new[] { 5, 4, 6, 7 }.Select(id => "CarPlotter: car " + id + " type 2 x 1 z 1 scenario 0\n"))
			+ "CarPlotter: car 8 type 2 x 1 z 1 scenario 101\nCarPlotter: car 9 type 2 x 1 z 1 scenario 3\n"
			+ "HumanPlotter: human 42 type 10 x 1 z 1 scenario 0\nHumanPlotter: human 44 type 10 x 1 z 1 scenario 0\n");
		Sim.Vienna(0.1f, dir);
		// Before this second read the route file holds no car 2, so its start is the origin.
		Assert.Equal(Vector3.zero, cgWayPoint.GetInitPosition("Car", 2));
		Sim.Get<cgWayPoint>("Waypoint").ReadWayPointFile();
		// Range(4, 6) gives ids 4 to 9. Where uses GameObject's conversion to bool, so an id whose
		// Find gives null drops out, leaving 7 and 8 without objects.
		Assert.Equal(new[] { 4, 5, 6, 9 }, Enumerable.Range(4, 6).Where(id => GameObject.Find("DynamicCar_" + id)));
		Assert.Null(GameObject.Find("Human_42"));
		Assert.NotNull(GameObject.Find("Human_44"));
		// Car 6 has an object but no route, so it also starts at the origin; so does any id of an
		// unknown kind such as Bus.
		Assert.Equal(Vector3.zero, cgWayPoint.GetInitPosition("Car", 6));
		Assert.Equal(Vector3.zero, cgWayPoint.GetInitPosition("Bus", 2));
	}

	[Fact]
	public void AutonomousCarFacesItsRouteSteersTowardItAndBrakesForWhatIsAhead()
	{
		Sim.Vienna();
		var auto = Sim.Get<cgVehicule>("R_AutoCar");
		// InitDynamicCar puts the car on its route start, facing 90 degrees, in state 3.
		auto.InitDynamicCar();
		Assert.Equal(new Vector3(-20, 0.01f, -40), auto.transform.position);
		Assert.Equal(90, auto.transform.eulerAngles.y, 3);
		Assert.Equal(3, auto.carState);
		// One fixed update in state 2 turns the body from kinematic to moving.
		auto.carState = 2;
		auto.aaFixedUpdate();
		Assert.False(auto.rigidbody.isKinematic);
		auto.transform.eulerAngles = new Vector3(0, 135, 0);
		auto.rigidbody.addedForce = Vector3.zero;
		auto.aaFixedUpdate();
		// The next point is 45 degrees to the left; thrust is 7 * 0.02 * 20 along the car.
		Assert.Equal(315, auto.frontLeftWheel.localEulerAngles.y, 2);
		Assert.True(Vector3.Distance(auto.transform.TransformDirection(new Vector3(0, 0, 2.8f)), auto.rigidbody.addedForce) < 1e-4f);
		// With nothing ahead, drag stays at 0.4.
		Assert.Equal(0.4f, auto.rigidbody.drag);
		var player = GameObject.Find("R_Player_Car");
		// The player 5 units in front, inside the trigger, raises drag to 22 while the thrust
		// stays the same.
		player.transform.position = auto.transform.TransformPoint(new Vector3(0, 0, 5));
		auto.OnTriggerStay(player.collider);
		auto.aaFixedUpdate();
		Assert.Equal(22, auto.rigidbody.drag);
		Assert.True(Vector3.Distance(auto.transform.TransformDirection(new Vector3(0, 0, 2.8f)), auto.rigidbody.addedForce) < 1e-4f);
		// Five units behind the car does not count as ahead, so drag falls back to 0.4.
		player.transform.position = auto.transform.TransformPoint(new Vector3(0, 0, -5));
		auto.OnTriggerStay(player.collider);
		auto.aaFixedUpdate();
		Assert.Equal(0.4f, auto.rigidbody.drag);
		cgDacota3D.current_scenerio = 0;
		// In scenario 0, touching a pedestrian brakes the car the same way.
		auto.OnCollisionStay(new Collision { collider = GameObject.Find("Human_5").collider });
		auto.aaFixedUpdate();
		Assert.Equal(22, auto.rigidbody.drag);
	}

	[Fact]
	public void PedestrianStartsOnItsRouteAndTurnsAndWalksTowardTheNextPoint()
	{
		Sim.Vienna();
		var human = Sim.Get<cgHuman>("Human_5");
		human.InitDynamichuman();
		// After init the pedestrian is in state 3 and plays its idle animation.
		Assert.Equal(3, human.humanState);
		Assert.Equal("idle", human.anim.playing);
		// A step of 2.1 * 0.02 forward, and gravity's 20 * 0.02 * 0.02 down, from (10, 0.1, 5).
		Assert.True(Vector3.Distance(new Vector3(10, 0.092f, 5.042f), human.transform.position) < 1e-4f);
		// Only the range of the turn toward the next point is checked, not an exact angle.
		Assert.InRange(human.transform.eulerAngles.y, 0.1f, 45);
	}

	[Fact]
	public void BallIsPushedAlongItsRouteWhileThePlayerIsNearAndStopsAtTheEnd()
	{
		Sim.Vienna();
		var ball = Sim.Get<cgTriggerObject>("Human_49");
		Assert.Equal(0, ball.object_state);
		Assert.Equal(new Vector3(-30, 1, 12), ball.transform.position);
		cgDacota3D.current_scenerio = 0;
		cgDacota3D.triggerObjectMode = 2;
		var player = GameObject.Find("R_Player_Car").transform;
		// The player is 30 units from the ball. The ball switches to state 2 but gets no push.
		player.position = new Vector3(-60, 1, 12);
		Engine.Frame();
		Assert.Equal(2, ball.object_state);
		Assert.Equal(0, ball.constantForce.relativeForce.z);
		// At 8 units away the ball is pushed forward with 2.5 and is shown.
		player.position = new Vector3(-30, 1, 20);
		Engine.Frame();
		Assert.Equal(2.5f, ball.constantForce.relativeForce.z);
		Assert.True(Shown("Human_49"));
		// At the route's end the push stops, gravity is turned on and drag rises to 10.
		ball.transform.position = new Vector3(-30, 1, 24);
		Engine.Frame();
		Assert.Equal(3, ball.object_state);
		Assert.Equal((Vector3.zero, true, 10f), (ball.constantForce.relativeForce, ball.rigidbody.useGravity, ball.rigidbody.drag));
		// Switching triggerObjectMode to 1 moves the ball to state 4 and puts it back at its
		// start.
		cgDacota3D.triggerObjectMode = 1;
		Engine.Frame();
		Assert.Equal(4, ball.object_state);
		Assert.Equal(new Vector3(-30, 1, 12), ball.transform.position);
	}

	[Fact]
	public void TrafficLightLightsOneLampPerState()
	{
		Sim.Vienna();
		var light = Sim.Get<cgTrafficLight>("TrafficLight_id1");
		string Lamps() => light.tr_green.material.name + " " + light.tr_gold.material.name + " " + light.tr_red.material.name;
		Assert.Equal(("green_on gold_off red_off", 0), (Lamps(), light.Tr_Light_State));
		light.ChangeLight(1);
		Assert.Equal(("green_off gold_on red_off", 1), (Lamps(), light.Tr_Light_State));
		light.ChangeLight(2);
		Assert.Equal(("green_off gold_off red_on", 2), (Lamps(), light.Tr_Light_State));
		// A state of 3 is out of range and leaves the state and all three lamps as they were.
		light.ChangeLight(3);
		Assert.Equal(("green_off gold_off red_on", 2), (Lamps(), light.Tr_Light_State));
	}

	[Fact]
	public void TrafficSignShowsTheFaceOfItsTypeAndState()
	{
		Sim.Vienna();
		var dacota = Sim.Get<cgDacota3D>("Dacota3D");
		// Scenario 1 shows the sign lit. State 0 turns it off and state 5 blanks it, and under
		// scenario 2 Sign_id2 is blank.
		dacota.changeScenario(1);
		var sign = Sim.Get<cgTrafficSign>("Sign_id1");
		Assert.Equal("sign_on", sign.SignIndication.material.name);
		sign.changeSignTexture(0);
		Assert.Equal("sign_off", sign.SignIndication.material.name);
		sign.changeSignTexture(5);
		Assert.Equal("sign_blank", sign.SignIndication.material.name);
		dacota.changeScenario(2);
		Assert.Equal("sign_blank", Sim.Get<cgTrafficSign>("Sign_id2").SignIndication.material.name);
	}
}
