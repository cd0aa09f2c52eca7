/*
 * Fills the engine's level table with two builders that, on load, create the objects and set the
 * scripts' public fields directly. LoadLevel clears the old objects, calls the builder and only
 * then gives each script Main, Awake and OnEnable, so every field set here is in place before a
 * script first runs; Register must therefore come before the first LoadLevel. Scripts on
 * Engine.Prefab objects are filled the same way, but SceneObjects skips any object whose root is a
 * prefab, so those scripts never get those calls or frame updates; here they are only handed to
 * other scripts' fields.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The two scenes of the simulator, built in code as the editor would have saved them: the intro, and the
/// level "Vienna" with every object that the scripts find by name or reach through their fields. Prefabs
/// are objects that the scene only refers to. Art is blank: named, empty renderers and materials.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Keys must match the names given to Engine.LoadLevel and Application.LoadLevel; setting
		// by index lets a repeated Register replace the builders instead of throwing.
		Engine.Levels["Intro"] = Intro;
		Engine.Levels["Vienna"] = Vienna;
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are local to that parent; with the
	/// default null the object is a root and they are world coordinates.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Renderer Mesh(string name, Transform parent, float x = 0, float y = 0, float z = 0) =>
		Make(name, parent, x, y, z).AddComponent<Renderer>();

	static Material[] Materials(params string[] names)
	{
		var materials = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
			materials[i] = new Material { name = names[i] };
		return materials;
	}

	static GUIText Text(string name) => Make(name).AddComponent<GUIText>();
	static GUITexture Texture(string name) => Make(name).AddComponent<GUITexture>();

	/// <summary>
	/// The intro holds a single object: a camera at (0, 20, -30) that carries initGame.
	/// </summary>
	static void Intro()
	{
		var camera = Make("IntroCamera", null, 0, 20, -30);
		camera.AddComponent<Camera>();
		camera.AddComponent<initGame>();
	}

	/// <summary>
	/// Objects are made before the fields that point at them, and scripts that share a UI element,
	/// sound or transform get the same instance, not a copy: uiSpeed, for example, reaches Car,
	/// PlayerControl, cgDacota3D and uiControl.
	/// </summary>
	static void Vienna()
	{
		// The UI, shared by the scripts where the names meet.
		GUIText uiCenter = Text("uiCenter"), uiSpeed = Text("uiSpeed"), uiMotorRpm = Text("uiMotorRpm"), uiGear = Text("uiGear"),
			uiInfo = Text("uiInfo"), uiTime = Text("uiTime"), uiLPT = Text("uiLPT"), uiFps = Text("uiFps"), uiMessage = Text("uiMessage");
		uiFps.gameObject.AddComponent<guiFps>();
		uiMessage.gameObject.AddComponent<ui_message>();
		GUITexture uiBlack = Texture("uiBlack"), uiBlackInfoKey = Texture("uiBlack_infoKey"), guiLeft = Texture("guiLeft"), guiRight = Texture("guiRight");
		var sun = Make("Sun", null, 0, 100, 0).AddComponent<Light>();
		var start = Make("StartPosition", null, -20, 1, -40).transform;
		// StartPosition sits exactly where the player car is created and goes to both
		// RestartWhenStuck and cgDacota3D; the car itself is created unrotated, so only this
		// transform carries the 301.5 degree heading.
		start.eulerAngles = new Vector3(0, 301.5f, 0);
		// TestPosition shares x and z, (-20, -30), with the autonomous car below, half a unit
		// higher.
		var test = Make("TestPosition", null, -20, 1, -30).transform;

		// The player's car: four grounded wheels, the front ones steerable, under the body.
		var car = Make("R_Player_Car", null, -20, 1, -40);
		car.AddComponent<Rigidbody>().mass = 1200;
		car.AddComponent<BoxCollider>().size = new Vector3(1.8f, 1.4f, 4.2f);
		// The body meshes hang under carmesh, which is lowered 0.95 and moved 1 forward; the
		// graphic wheels use z - 1 to cancel that, so a front wheel's graphic has local z 0.3 but
		// lies at 1.3 in car space, in line with its collider.
		var carmesh = Make("carmesh", car.transform, 0, -0.95f, 1).transform;
		var body = Mesh("body", carmesh);
		var interior = Mesh("interior", carmesh);
		var wheels = new WheelCollider[4];
		var graphics = new Transform[4];
		string[] wheelNames = { "Front_Left", "Front_Right", "Back_Left", "Back_Right" };
		for (int i = 0; i < 4; i++)
		{
			// Even indices are left (x -0.8) and the first two are front (z 1.3), matching
			// wheelNames: i = 3 gives Back_Right at (0.8, -1.3).
			float x = i % 2 == 0 ? -0.8f : 0.8f, z = i < 2 ? 1.3f : -1.3f;
			graphics[i] = Mesh("Graphic_Wheel_" + wheelNames[i], carmesh, x, 0.3f, z - 1).transform;
			var wheelObject = Make("Wheel_" + wheelNames[i], car.transform, x, -0.4f, z);
			wheels[i] = wheelObject.AddComponent<WheelCollider>();
			wheels[i].isGrounded = true;
			var wheel = wheelObject.AddComponent<Wheel>();
			// The chained assignment makes indices 0 and 1 both steerable and front wheels, and
			// the back pair neither.
			wheel.steerable = wheel.frontWheel = i < 2;
			wheel.graphicalWheel = graphics[i];
		}
		// Car, RestartWhenStuck and PlayerControl all sit on this one object, whose transform
		// every RootPlayerPosition below points to.
		var carScript = car.AddComponent<Car>();
		carScript.uiSpeed = uiSpeed;
		carScript.uiMotorRpm = uiMotorRpm;
		car.AddComponent<RestartWhenStuck>().startPosition = start;
		var engine = Make("EngineSound", car.transform).AddComponent<AudioSource>();
		var blinkerLeft = Make("BlinkerLeft", car.transform).AddComponent<AudioSource>();
		var blinkerRight = Make("BlinkerRight", car.transform).AddComponent<AudioSource>();

		// The player camera, which also holds the listener.
		var cameraObject = Make("PlayerCamera", null, -20, 2, -42);
		var camera = cameraObject.AddComponent<Camera>();
		var listener = cameraObject.AddComponent<AudioListener>();

		// The autonomous car: car 1, whose meshes the camera hides when it follows it.
		var autoCar = Make("R_AutoCar", null, -20, 0.5f, -30);
		autoCar.AddComponent<Rigidbody>();
		autoCar.AddComponent<BoxCollider>();
		var vehicule = autoCar.AddComponent<cgVehicule>();
		vehicule.audioEngine = Make("AutoEngineSound", autoCar.transform).AddComponent<AudioSource>();
		vehicule.RootPlayerPosition = car.transform;
		var autoWheels = new Renderer[4];
		for (int i = 0; i < 4; i++)
			autoWheels[i] = Mesh("Auto_Wheel_" + wheelNames[i], autoCar.transform, i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.3f : -1.3f);
		vehicule.frontLeftWheel = autoWheels[0].transform;
		vehicule.frontRightWheel = autoWheels[1].transform;
		vehicule.backLeftWheel = autoWheels[2].transform;
		vehicule.backRightWheel = autoWheels[3].transform;
		var autoBody = Mesh("Auto_body", autoCar.transform);
		var autoPlate = Mesh("Auto_plate", autoCar.transform, 0, 0.3f, -2);
		var autoHead = Make("AutoCarHead", autoCar.transform, 0, 1.2f, 0).transform;

		var control = car.AddComponent<PlayerControl>();
		control.Wheel_Front_Left = wheels[0];
		control.Wheel_Front_Right = wheels[1];
		control.Wheel_Back_Left = wheels[2];
		control.Wheel_Back_Right = wheels[3];
		control.Graphic_Wheel_Front_Left = graphics[0];
		control.Graphic_Wheel_Front_Right = graphics[1];
		control.Graphic_Wheel_Back_Left = graphics[2];
		control.Graphic_Wheel_Back_Right = graphics[3];
		control.autoCarHead = autoHead;
		control.CarHead = Make("CarHead", car.transform, 0, 1.1f, 0).transform;
		control.cam = camera;
		control.carmesh = carmesh;
		control.audioEngine = engine;
		// Each blinker AudioSource is stored in two PlayerControl fields and again in uiControl:
		// one instance in all three.
		control.audioBlinker_Left = control.asLeft = blinkerLeft;
		control.audioBlinker_Right = control.asRight = blinkerRight;
		control.uiSpeed = uiSpeed;
		control.uiMotorRpm = uiMotorRpm;
		control.uiGear = uiGear;
		control.uiInfo = uiInfo;
		control.uiMessage = uiMessage;
		control.uiBlack = uiBlack;
		control.guiLeft = guiLeft;
		control.guiRight = guiRight;

		var follow = cameraObject.AddComponent<PlayerCamera>();
		// GetComponent finds these renderers because Mesh put one on each graphic wheel; only the
		// front pair is passed.
		follow.fwl_mesh = graphics[0].GetComponent<Renderer>();
		follow.fwr_mesh = graphics[1].GetComponent<Renderer>();
		follow.carbodymesh = body;
		follow.carinteriormesh = interior;
		follow.targetPlayerCar = car.transform;
		follow.targetAutoCar = autoCar.transform;
		follow.carmesh = carmesh;
		follow.autoC_fwl_mesh = autoWheels[0];
		follow.autoC_fwr_mesh = autoWheels[1];
		follow.autoC_bwl_mesh = autoWheels[2];
		follow.autoC_bwr_mesh = autoWheels[3];
		follow.autoC_body_mesh = autoBody;
		follow.autoC_plq_mesh = autoPlate;

		var dacota = Make("Dacota3D").AddComponent<cgDacota3D>();
		dacota.targetPlayerCar = car;
		dacota.targetPlayerCamera = cameraObject;
		dacota.startPosition = start;
		dacota.testPosition = test;
		dacota.audioPlayer = listener;
		dacota.sun = sun;
		dacota.uiSpeed = uiSpeed;
		dacota.uiMessage = uiMessage;
		dacota.uiTime = uiTime;
		dacota.uiCenter = uiCenter;
		dacota.uiFps = uiFps;
		dacota.uiBlack = uiBlack;

		var screen = Make("Screen").AddComponent<cgScreen>();
		screen.customSkin = new GUISkin();
		screen.uiBlack = uiBlack;
		screen.uiMessage = uiMessage;

		// DacotaMaster gets no fields here: its address and port are static fields and are not
		// touched.
		Make("DacotaMaster").AddComponent<DacotaMaster>();

		var ui = Make("UI").AddComponent<uiControl>();
		ui.asLeft = blinkerLeft;
		ui.asRight = blinkerRight;
		ui.overCamera = Make("OverCamera", null, 0, 200, 0).AddComponent<Camera>();
		// The key help is read from disk while the level is being built, so a missing
		// Plugins/zKeyHelp.txt under Application.dataPath makes File.ReadAllText throw and loading
		// Vienna fail.
		ui.keyText = new TextAsset { text = File.ReadAllText(Path.Combine(Application.dataPath, "Plugins/zKeyHelp.txt")) };
		ui.sun = sun;
		ui.guiLeft = guiLeft;
		ui.guiRight = guiRight;
		ui.uiBlack = uiBlack;
		ui.uiBlack_infoKey = uiBlackInfoKey;
		ui.uiInfo = uiInfo;
		ui.uiSpeed = uiSpeed;
		ui.uiMotorRpm = uiMotorRpm;
		ui.uiGear = uiGear;
		ui.uiTime = uiTime;
		ui.uiCenter = uiCenter;
		ui.uiFps = uiFps;
		ui.uiMessage = uiMessage;
		ui.uiLPT = uiLPT;

		// The car colours, and the car model whose renderer cgWayPoint and cgPlotter recolour.
		var carColours = Materials("car_white", "car_red", "car_blue", "car_black", "car_grey");
		var carPrefab = Engine.Prefab("Car");
		carPrefab.AddComponent<Rigidbody>();
		carPrefab.AddComponent<BoxCollider>();
		var carModel = Mesh("Car_body", carPrefab.transform);
		var otherCar = carPrefab.AddComponent<cgVehicule>();
		otherCar.car_id = 2;
		otherCar.audioEngine = carPrefab.AddComponent<AudioSource>();
		otherCar.RootPlayerPosition = car.transform;
		var carWheels = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			carWheels[i] = Make("Car_Wheel_" + wheelNames[i], carPrefab.transform, i % 2 == 0 ? -0.8f : 0.8f, 0.4f, i < 2 ? 1.3f : -1.3f).transform;
			// Each prefab wheel is both a collider and a renderer; the radius of 0.35 overrides
			// the stub default of 0.5, and isGrounded is left false.
			carWheels[i].gameObject.AddComponent<WheelCollider>().radius = 0.35f;
			carWheels[i].gameObject.AddComponent<Renderer>();
		}
		otherCar.frontLeftWheel = carWheels[0];
		otherCar.frontRightWheel = carWheels[1];
		otherCar.backLeftWheel = carWheels[2];
		otherCar.backRightWheel = carWheels[3];

		var humanPrefab = Engine.Prefab("Pedestrian");
		var human = humanPrefab.AddComponent<cgHuman>();
		human.anim = humanPrefab.AddComponent<Animation>();
		human.controller = humanPrefab.AddComponent<CharacterController>();
		human.controller.isGrounded = true;
		human.RootPlayerPosition = car.transform;
		Mesh("Pedestrian_body", humanPrefab.transform, 0, 0.9f, 0);

		var waypoint = Make("Waypoint").AddComponent<cgWayPoint>();
		// Slots 2 and 3 hold the same car prefab; the only other slots set here are 10, 47 and 49.
		waypoint.Dynamic_Object[2] = waypoint.Dynamic_Object[3] = carPrefab;
		waypoint.Dynamic_Object[10] = humanPrefab;
		waypoint.Dynamic_Object[47] = Ball("Ball_47", car.transform);
		waypoint.Dynamic_Object[49] = Ball("Ball_49", car.transform);
		waypoint.Car_render[0] = carModel;
		waypoint.mat = carColours;
		waypoint.uiMessage = uiMessage;

		var plotter = Make("Plotter").AddComponent<cgPlotter>();
		plotter.Traffic_Sign = Engine.Prefab("Traffic_Sign");
		var sign = plotter.Traffic_Sign.AddComponent<cgTrafficSign>();
		Mesh("Sign_post", plotter.Traffic_Sign.transform);
		sign.SignIndication = Mesh("Sign_face", plotter.Traffic_Sign.transform, 0, 2, 0);
		sign.mat = Materials("sign_blank", "sign_other", "sign_off", "sign_on");
		sign.RootPlayerPosition = car.transform;
		plotter.Traffic_Light = Engine.Prefab("Traffic_Light");
		plotter.Traffic_Light.AddComponent<Rigidbody>().isKinematic = true;
		plotter.Traffic_Light.AddComponent<BoxCollider>();
		var light = plotter.Traffic_Light.AddComponent<cgTrafficLight>();
		light.tr_green = Mesh("Lamp_green", plotter.Traffic_Light.transform, 0, 3, 0);
		light.tr_gold = Mesh("Lamp_gold", plotter.Traffic_Light.transform, 0, 3.4f, 0);
		light.tr_red = Mesh("Lamp_red", plotter.Traffic_Light.transform, 0, 3.8f, 0);
		light.mat = Materials("green_off", "gold_off", "red_off", "green_on", "gold_on", "red_on");
		light.RootPlayerPosition = car.transform;
		plotter.StreetLight = Engine.Prefab("StreetLight");
		plotter.StreetLight.AddComponent<Renderer>();
		Make("Lamp", plotter.StreetLight.transform, 0, 6, 0).AddComponent<Light>();
		plotter.Obj_Pt[0] = Prop("Cone");
		plotter.Obj_Line[0] = Prop("Barrier");
		plotter.Obj_Line[19] = Prop("Parked_car");
		plotter.Obj_Other[0] = Prop("Flag");
		plotter.Obj_Other[1] = Prop("Flag_checkered");
		// Prop puts the Renderer on the prefab root, so GetComponent on Parked_car finds it;
		// cgPlotter's Car_render[0] is therefore a different renderer from cgWayPoint's, which is
		// the Car_body child.
		plotter.Car_render[0] = plotter.Obj_Line[19].GetComponent<Renderer>();
		plotter.mat = carColours;
		plotter.uiMessage = uiMessage;
	}

	/// <summary>
	/// A prop is a prefab with only a Renderer on its root: no collider and no body.
	/// </summary>
	static GameObject Prop(string name)
	{
		var prefab = Engine.Prefab(name);
		prefab.AddComponent<Renderer>();
		return prefab;
	}

	/// <summary>
	/// A ball adds a Rigidbody, a ConstantForce left at zero force, and a cgTriggerObject that
	/// points at the player car.
	/// </summary>
	static GameObject Ball(string name, Transform player)
	{
		var prefab = Prop(name);
		prefab.AddComponent<Rigidbody>();
		prefab.AddComponent<ConstantForce>();
		prefab.AddComponent<cgTriggerObject>().RootPlayerPosition = player;
		return prefab;
	}
}
