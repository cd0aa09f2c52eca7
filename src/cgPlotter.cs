/*
 * Builds the scene from a whitespace-separated text file, Plugins/zPlotter.txt under the data
 * path. Each line is routed by its field count and leading tag. Two-field lines change settings,
 * and the other kinds clone a prefab at the parsed position and yaw: point objects, line objects,
 * flags, street lights, traffic lights and signs. Clones with a nonzero scenario id are created
 * with their renderers turned off. After the file is read, the templates may be destroyed, and a
 * loaded/total summary is logged and, when a network connection exists, sent through DacotaMaster.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using Boo.Lang;

[Serializable]
public class cgPlotter : MonoBehaviour
{
	/// <summary>
	/// These heights are static, so a value read from a settings line is shared by every instance.
	/// ReadPlotterFile does not reset them.
	/// </summary>
	public static float Traffic_Light_baseHeight = -1.1f;
	public static float Traffic_Sign_baseHeight = -0.5f;
	public GameObject Traffic_Sign;
	public GameObject Traffic_Light;
	public GameObject StreetLight;
	public GameObject clone;
	public Material[] mat;
	/// <summary>
	/// Slots are indexed by type code minus 1: point codes 1–36 map to slots 0–35, and line codes
	/// 1–65 to 0–64. Empty slots make matching lines skip.
	/// </summary>
	public GameObject[] Obj_Pt = new GameObject[36];
	public GameObject[] Obj_Line = new GameObject[65];
	public GameObject[] Obj_Other = new GameObject[2];
	/// <summary>
	/// Line types 18–47 select one of these six renderers and one material from mat.
	/// </summary>
	public Renderer[] Car_render = new Renderer[6];
	public bool isLoad = false;
	public int nb_other_object = 0;
	public int nb_other_object_load = 0;
	public int nb_pt_Object = 0;
	public int nb_pt_Object_load = 0;
	public int nb_line_object = 0;
	public int nb_line_object_load = 0;
	public int nb_street_light = 0;
	public int nb_street_light_load = 0;
	public int nb_traffic_sign = 0;
	public int nb_traffic_sign_load = 0;
	public int nb_traffic_light = 0;
	public int nb_traffic_light_load = 0;
	public int Traffic_Light_Trigger_Distance = 30;
	public int Traffic_Sign_Trigger_Distance = 35;
	public GUIText uiMessage;
	private MessageData msgData = new MessageData();
	private int nb_line;
	private string line;
	private int scenario_id;
	private int Type;
	private string debug_info;
	private Vector3 initPos;
	private Quaternion initRot;
	/// <summary>
	/// Keeps only every nth object of a kind. ReadPlotterFile resets each value to 1, which keeps
	/// all objects unless the file sets another value.
	/// </summary>
	private int modulo_street_light = 1000;
	private int modulo_point_object = 1;
	private int modulo_line_object = 1;
	private int count_modulo_street_light = 0;
	private int count_modulo_point_object = 0;
	private int count_modulo_line_object = 0;
	private Component[] renderObject;
	private Component[] scriptObject;
	private float defaultElevation = -0.1f;
	public void Start()
	{
		isLoad = false;
	}

	public void ReadPlotterFile()
	{
		// Only the first call loads anything. Start clears the flag, and nothing else here does.
		if (isLoad)
			return;
		isLoad = true;
		nb_other_object = 0;
		nb_other_object_load = 0;
		nb_pt_Object = 0;
		nb_pt_Object_load = 0;
		nb_line_object = 0;
		nb_line_object_load = 0;
		nb_street_light = 0;
		nb_street_light_load = 0;
		nb_traffic_sign = 0;
		nb_traffic_sign_load = 0;
		nb_traffic_light = 0;
		nb_traffic_sign_load = 0;
		nb_traffic_light_load = 0;
		nb_line = 0;
		modulo_street_light = 1;
		modulo_point_object = 1;
		modulo_line_object = 1;
		count_modulo_street_light = 0;
		count_modulo_point_object = 0;
		count_modulo_line_object = 0;
		// The sign distance is reset to 30 here, which replaces its initial value of 35.
		Traffic_Light_Trigger_Distance = 30;
		Traffic_Sign_Trigger_Distance = 30;
		string path = System.IO.Path.Combine(UnityEngine.Application.dataPath, "./Plugins/zPlotter.txt");
		using var reader = new System.IO.StreamReader(path);
		uiMessage.text = "Read: " + path;
		// The first line is read and dropped, because the loop reads the next line before handling
		// it. A header plus three data lines gives nb_line 3.
		line = reader.ReadLine();
		while (line != null)
		{
			line = reader.ReadLine();
			if (line != null)
			{
				nb_line++;
				// An empty separator array splits on whitespace, and empty entries are kept. A
				// double space therefore adds a field and changes which branch the line takes.
				string[] parts = line.Split(new char[0]);
				int count = parts.Length;
				// Field counts: 2 is a setting, 7 a point object, 8 a line object, flag or street
				// light, 9 a traffic light, and 10 a sign. Any other count is only counted in
				// nb_line.
				if (count == 2)
				{
					string key = parts[0];
					if (key == "modulo_street_light")
						modulo_street_light = System.Convert.ToUInt16(parts[1]);
					else if (key == "modulo_point_object")
						modulo_point_object = System.Convert.ToUInt16(parts[1]);
					else if (key == "modulo_line_object")
						modulo_line_object = System.Convert.ToUInt16(parts[1]);
					else if (key == "Traffic_Light_baseHeight")
						Traffic_Light_baseHeight = System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
					else if (key == "Traffic_Sign_baseHeight")
						Traffic_Sign_baseHeight = System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture);
					else if (key == "Traffic_Light_Trigger_Distance")
						Traffic_Light_Trigger_Distance = checked((int)System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture));
					else if (key == "Traffic_Sign_Trigger_Distance")
						Traffic_Sign_Trigger_Distance = checked((int)System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture));
				}
				else if (count == 7)
				{
					// The total counts every ObjectPoint line, including ones with an out-of-range
					// type, as the eight-field branch counts only its own kinds.
					if (parts[0] != "ObjectPoint:")
						continue;
					nb_pt_Object++;
					// For example, code 1 maps to slot 0, and code 37 gives 36, which is skipped.
					Type = System.Convert.ToUInt16(parts[3]) - 1;
					if (Type > 35 || Type < 0 || Obj_Pt[Type] == null)
						continue;
					// Types 5–17 are never thinned. For the rest, with a modulo of 3, the first
					// two matches are skipped and the third is kept.
					if (Type < 5 || Type > 17)
					{
						count_modulo_point_object++;
						if (count_modulo_point_object % modulo_point_object != 0)
							continue;
					}
					GameObject prefab = Obj_Pt[Type];
					// The height is the prefab's own height plus defaultElevation. A prefab at y
					// 0.5 is placed at 0.4.
					initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), prefab.transform.position.y + defaultElevation, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
					float angle = UnityEngine.Mathf.Clamp(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture) + System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture) / 10, -359, 359);
					initRot.eulerAngles = new Vector3(prefab.transform.eulerAngles.x, angle, prefab.transform.eulerAngles.z);
					clone = (GameObject)UnityEngine.Object.Instantiate(prefab, initPos, initRot);
					clone.name = "Obj_Pt_id_" + parts[4];
					nb_pt_Object_load++;
					// Animations play for types 18–22 and 25–35. Types 23 and 24 are excluded
					// here, and the destroy loop below also keeps their templates.
					if (Type > 17 && Type < 23 || Type > 24 && Type < 36)
					{
						Animation objectAnimation = clone.GetComponent(typeof(Animation)) as Animation;
						if (objectAnimation != null)
							objectAnimation.Play();
					}
					scenario_id = System.Convert.ToUInt16(parts[6]);
					// Hidden objects still exist in the scene and in the counts. Only their child
					// renderers are off.
					if (scenario_id != 0)
					{
						renderObject = clone.GetComponentsInChildren(typeof(Renderer));
						foreach (Renderer objectRenderer in renderObject)
							objectRenderer.enabled = false;
					}
				}
				else if (count == 8)
				{
					string kind = parts[0];
					if (kind == "ObjectLigne:")
					{
						nb_line_object++;
						Type = System.Convert.ToUInt16(parts[4]) - 1;
						if (Type > 64 || Type < 0 || Obj_Line[Type] == null)
							continue;
						// The modulo counter only advances for types 18–47, so other line types
						// are never thinned.
						if (Type > 17 && Type < 48)
						{
							count_modulo_line_object++;
							if (count_modulo_line_object % modulo_line_object != 0)
								continue;
						}
						if (Type > 17 && Type < 48)
						{
							// Each block of five types selects one renderer. For example, Type 29
							// gives carIndex 2 and materialIndex 1. The material is set on the
							// Car_render entry before the clone is made.
							int carIndex = (Type - 18) / 5;
							int materialIndex = Type - 18 - carIndex * 5;
							if (Car_render[carIndex] != null && mat[materialIndex] != null)
								Car_render[carIndex].material = mat[materialIndex];
						}
						GameObject prefab = Obj_Line[Type];
						initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), prefab.transform.position.y + defaultElevation, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
						initRot.eulerAngles = new Vector3(prefab.transform.eulerAngles.x, System.Convert.ToSingle(parts[3], CultureInfo.InvariantCulture), prefab.transform.eulerAngles.z);
						clone = (GameObject)UnityEngine.Object.Instantiate(prefab, initPos, initRot);
						clone.name = "Obj_Line_id_" + parts[5];
						nb_line_object_load++;
						scenario_id = System.Convert.ToUInt16(parts[7]);
						if (scenario_id != 0)
						{
							renderObject = clone.GetComponentsInChildren(typeof(Renderer));
							foreach (Renderer objectRenderer in renderObject)
								objectRenderer.enabled = false;
						}
					}
					else if (kind == "Drapeau:")
					{
						nb_other_object++;
						// The type code here is offset by 4. Code 4 maps to slot 0 and code 5 to
						// slot 1, and the Length check keeps the index inside Obj_Other.
						Type = System.Convert.ToUInt16(parts[4]) - 4;
						if (Type > 2 || Type < 0 || Type >= Obj_Other.Length || Obj_Other[Type] == null)
							continue;
						initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), 0, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
						// The two-argument Vector3 leaves roll at 0, so only the yaw comes from
						// the file.
						initRot.eulerAngles = new Vector3(0, System.Convert.ToSingle(parts[3], CultureInfo.InvariantCulture));
						clone = (GameObject)UnityEngine.Object.Instantiate(Obj_Other[Type], initPos, initRot);
						clone.name = "Drapeau_id" + parts[5];
						nb_other_object_load++;
						scenario_id = System.Convert.ToUInt16(parts[7]);
						if (scenario_id != 0)
						{
							renderObject = clone.GetComponentsInChildren(typeof(Renderer));
							foreach (Renderer objectRenderer in renderObject)
								objectRenderer.enabled = false;
						}
					}
					else if (kind == "StreetLight:")
					{
						nb_street_light++;
						// Every StreetLight line advances the counter before the test. With a
						// modulo of 4, only the 4th, 8th, 12th and so on are created.
						if (nb_street_light % modulo_street_light == 0)
						{
							initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), 0, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
							initRot.eulerAngles = new Vector3(0, System.Convert.ToSingle(parts[3], CultureInfo.InvariantCulture));
							clone = (GameObject)UnityEngine.Object.Instantiate(StreetLight, initPos, initRot);
							clone.name = "StreetLight_id" + parts[5];
							nb_street_light_load++;
							scenario_id = System.Convert.ToUInt16(parts[7]);
							if (scenario_id != 0)
							{
								renderObject = clone.GetComponentsInChildren(typeof(Renderer));
								foreach (Renderer objectRenderer in renderObject)
									objectRenderer.enabled = false;
							}
						}
					}
				}
				else if (count == 9)
				{
					if (parts[0] != "TrafficLight:")
						continue;
					nb_traffic_light++;
					initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), Traffic_Light_baseHeight, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
					// The file's yaw is offset by 120 degrees for the traffic-light model.
					initRot.eulerAngles = new Vector3(0, 120 + System.Convert.ToSingle(parts[3], CultureInfo.InvariantCulture));
					scenario_id = System.Convert.ToInt16(parts[8]);
					clone = (GameObject)UnityEngine.Object.Instantiate(Traffic_Light, initPos, initRot);
					clone.name = "TrafficLight_id" + parts[5];
					Component trafficLight = clone.GetComponent("cgTrafficLight");
					nb_traffic_light_load++;
					// A state field below 1 removes the clone's rigidbody, collider and
					// cgTrafficLight component, which leaves a static model.
					if (System.Convert.ToInt16(parts[6]) < 1)
					{
						UnityEngine.Object.Destroy(clone.rigidbody);
						UnityEngine.Object.Destroy(clone.collider);
						UnityEngine.Object.Destroy(trafficLight);
					}
					else
					{
						// The component is found by name and its properties are set by name
						// through the Boo runtime, so property names and types are only checked
						// when this runs.
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficLight, "Id", System.Convert.ToInt16(parts[5]));
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficLight, "Special_Tr_Light_State", System.Convert.ToUInt16(parts[6]));
						global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficLight, "TriggerDistance", Traffic_Light_Trigger_Distance);
					}
				}
				else if (count == 10)
				{
					if (parts[0] != "SignPos:")
						continue;
					nb_traffic_sign++;
					UnityEngine.Debug.Log(line);
					initPos = new Vector3(System.Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), Traffic_Sign_baseHeight, System.Convert.ToSingle(parts[2], CultureInfo.InvariantCulture));
					// Sign yaw is the file's value minus 45 degrees.
					initRot.eulerAngles = new Vector3(0, System.Convert.ToSingle(parts[3], CultureInfo.InvariantCulture) - 45, 0);
					clone = (GameObject)UnityEngine.Object.Instantiate(Traffic_Sign, initPos, initRot);
					clone.name = "Sign_id" + parts[5];
					Component trafficSign = clone.GetComponent("cgTrafficSign");
					global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficSign, "SigneType", System.Convert.ToUInt16(parts[7]));
					global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficSign, "Id", System.Convert.ToUInt16(parts[5]));
					global::Boo.Lang.Runtime.RuntimeServices.SetProperty(trafficSign, "TriggerDistance", Traffic_Sign_Trigger_Distance);
					nb_traffic_sign_load++;
					scenario_id = System.Convert.ToUInt16(parts[9]);
					if (scenario_id != 0)
					{
						renderObject = clone.GetComponentsInChildren(typeof(Renderer));
						// Hidden signs also have every child MonoBehaviour disabled, not just
						// their renderers.
						scriptObject = clone.GetComponentsInChildren(typeof(MonoBehaviour));
						foreach (Renderer objectRenderer in renderObject)
							objectRenderer.enabled = false;
						foreach (MonoBehaviour script in scriptObject)
							script.enabled = false;
					}
				}
			}
		}

		reader.Close();
		// Templates are destroyed only after all clones exist. Point slots 23 and 24 are kept.
		if (cgDacota3D.Destroy_plotter_object)
		{
			for (int index = 0; index < 36; index++)
			{
				if (index == 23 || index == 24)
					continue;
				if (Obj_Pt[index] != null)
					UnityEngine.Object.Destroy(Obj_Pt[index]);
			}
			for (int index = 0; index < 65; index++)
			{
				if (Obj_Line[index] != null)
					UnityEngine.Object.Destroy(Obj_Line[index]);
			}
			for (int index = 0; index < 2; index++)
			{
				if (Obj_Other[index] != null)
					UnityEngine.Object.Destroy(Obj_Other[index]);
			}
			UnityEngine.Object.Destroy(Traffic_Sign);
			UnityEngine.Object.Destroy(Traffic_Light);
			UnityEngine.Object.Destroy(StreetLight);
		}
		debug_info = "Plotter Create\n";
		debug_info = debug_info + "Line read:" + nb_line.ToString() + "\n";
		// Each line reports how many matching lines were read and how many objects were created.
		debug_info = debug_info + "Point Object: " + nb_pt_Object.ToString() + "/" + nb_pt_Object_load.ToString() + "\n";
		debug_info = debug_info + "Line Object: " + nb_line_object.ToString() + "/" + nb_line_object_load.ToString() + "\n";
		debug_info = debug_info + "StreetLight: " + nb_street_light.ToString() + "/" + nb_street_light_load.ToString() + "\n";
		debug_info = debug_info + "OtherObject: " + nb_other_object.ToString() + "/" + nb_other_object_load.ToString() + "\n";
		debug_info = debug_info + "Traffic_Light: " + nb_traffic_light.ToString() + "/" + nb_traffic_light_load.ToString() + "\n";
		debug_info = debug_info + "Traffic_Sign: " + nb_traffic_sign.ToString() + "/" + nb_traffic_sign_load.ToString() + "\n";
		UnityEngine.Debug.Log(debug_info);
		// The summary text is sent with zeroed position and rotation fields.
		if (DacotaMaster.netConnected)
		{
			msgData.stringData = debug_info;
			msgData.posX = 0f;
			msgData.posZ = 0f;
			msgData.rotY = 0f;
			DacotaMaster.Send(msgData);
		}
	}

	public void Main()
	{

	}

}
