/*
 * Builds shared waypoint routes for cars and pedestrians from a text file, spawns vehicles and
 * pedestrians from it, and hands out route positions one at a time. ReadWayPointFile parses the
 * file once, filling the static position tables and per-route chain strings, and cloning templates
 * from Dynamic_Object. GetInitPosition and GetNextWayPoint then walk those chains with a per-route
 * cursor, wrapping to the first point at the end. Every accessor returns the origin until isLoad
 * is set. Start clears isLoad, so the file can be read again.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;

[System.Serializable]
public class cgWayPoint : MonoBehaviour
{
  /// <summary>
  /// Spawn templates indexed by the type id in a plotter line; an empty slot makes that line spawn
  /// nothing.
  /// </summary>
  public GameObject[] Dynamic_Object = new GameObject[50];
  /// <summary>
  /// Renderers whose material is swapped by car type: a row here is paired with a column index into
  /// mat.
  /// </summary>
  public Renderer[] Car_render = new Renderer[6];
  public Material[] mat;
		
  private float dynamic_human_speed = 2.1f;
  private int dynamic_human_distance_trigger = 18;
  private int nb_total_create = 0;

  private float ball_speed = 2.1f;
  private int ball_distance_trigger = 18;

  private float otherCar_whellforce = 2.1f;
  private float otherCar_rollfactor = 5.1f;
  private float otherCar_volume = 0.9f;
		 
  public GUIText uiMessage;

  /// <summary>
  /// Positions indexed by waypoint id, so ids from the file must stay below 5000.
  /// </summary>
  public static Vector3[] Waypoint = new Vector3[5000];
  /// <summary>
  /// Per-route chains: each entry is a four-digit waypoint id plus a space, so entry k starts at
  /// character k*5. Route ids must stay below 300.
  /// </summary>
  public static UnityScript.Lang.Array Waypoint_Object = new UnityScript.Lang.Array();
  public static int[] Waypoint_Object_nb_waypoint = new int[300];
  public static int[] Waypoint_Object_current_waypoint = new int[300];
		
  public static Vector3[] Human_Waypoint = new Vector3[5000];
  public static UnityScript.Lang.Array Human_Waypoint_Object = new UnityScript.Lang.Array();
  public static int[] Human_Waypoint_Object_nb_waypoint = new int[300];
  public static int[] Human_Waypoint_Object_current_waypoint = new int[300];
			
  private int nb_line = 0;
  private int nb_dynamic_Object_load = 0;
  private int nb_dynamic_Object_create = 0;
  private int nb_dynamic_Human_load = 0;
  private int modulo_dynamic_car = 1;
  private int modulo_dynamic_human = 1;
  private string line;

  private int ID_Obj = 0;
  private float Way_pos_X = 0;
  private float Way_pos_Z = 0;
					
  private Vector3 initPos;
  private Quaternion initRot;
  /// <summary>
  /// Gates both the accessors and a second file read.
  /// </summary>
  public static bool isLoad = false;
		
  public static int human_distance_wayPoint = 3;
  public static int car_distance_wayPoint = 3;
  public static int dynamic_car_distance_trigger = 18;
  /// <summary>
  /// Zero means untriggered cars get no trigger distance.
  /// </summary>
  public static int dynamic_car_general_distance_trigger = 0;
  public static string temp_s;
  public static int id;

	public void Start () {
			isLoad = false;
		}
		
		public static Vector3 GetInitPosition(string Object_Type,int Object_Id)
		{
			if (! isLoad)
			{
				return new Vector3(0, 0, 0);
			}
			switch (Object_Type)
			{
				case "Car":
				// The chain's first four characters are the route's first waypoint id; the cursor
				// is reset so GetNextWayPoint starts from it.
				if (Waypoint_Object_nb_waypoint[Object_Id]>0) {
						//## extract id from string
						temp_s = ((string) Waypoint_Object[Object_Id]).Substring(0, 4);
						id= System.Convert.ToUInt16(temp_s);
					
						//## set current waypoint zero
						Waypoint_Object_current_waypoint[Object_Id]  = 0;
						return Waypoint[id];
					
					}else{
						return new Vector3(0, 0, 0);
					}
				case "Human":
					if (Human_Waypoint_Object_nb_waypoint[Object_Id] > 0) {
						//## extract id from string
						temp_s = ((string) Human_Waypoint_Object[Object_Id]).Substring(0, 4);
						id= System.Convert.ToUInt16(temp_s);
					
						//## set current waypoint zero
						Human_Waypoint_Object_current_waypoint[Object_Id] = 0;
						return Human_Waypoint[id];
					
					}else{
						return new Vector3(0, 0, 0);
					}
				default:
				
					return new Vector3(0, 0, 0);
			}
		}	

		public static Vector3 GetNextWayPoint(string Object_Type,int Object_Id)
		{
			if (! isLoad)
			{
				return new Vector3(0, 0, 0);
			}
			int temp;

			switch (Object_Type)
			{
				case "Car":
				
					// As in GetInitPosition, a route with no points gives the origin.
					if (Waypoint_Object_nb_waypoint[Object_Id] == 0)
						return new Vector3(0, 0, 0);
					Waypoint_Object_current_waypoint[Object_Id] = Waypoint_Object_current_waypoint[Object_Id] + 1;
					// Example: chain "0012 0007 " has length 10. Cursor 1 gives offset 5 and reads
					// "0007"; cursor 2 gives offset 10, which is past the end, so the first id is
					// returned and the cursor goes back to 0.
					temp = Waypoint_Object_current_waypoint[Object_Id] * 5;
					if (temp < ((string) Waypoint_Object[Object_Id]).Length)
					{
						//## extract id from string
						temp_s = ((string) Waypoint_Object[Object_Id]).Substring(temp, 4);
						id = System.Convert.ToUInt16(temp_s);
						//## return waypoint position
						return Waypoint[id];
					
					}else{
						//## extract id from string
						temp_s = ((string) Waypoint_Object[Object_Id]).Substring(0, 4);
						id = System.Convert.ToUInt16(temp_s);
					
						//## set current waypoint zero
						Waypoint_Object_current_waypoint[Object_Id]  = 0;
						return Waypoint[id];
					
					}
				case "Human":
				
					if (Human_Waypoint_Object_nb_waypoint[Object_Id] == 0)
						return new Vector3(0, 0, 0);
					// Same cursor walk as the car case, over the pedestrian tables.
					Human_Waypoint_Object_current_waypoint[Object_Id] = Human_Waypoint_Object_current_waypoint[Object_Id] + 1;
					temp = Human_Waypoint_Object_current_waypoint[Object_Id] * 5;
					if (temp < ((string) Human_Waypoint_Object[Object_Id]).Length)
					{
						//## extract id from string
						temp_s = ((string) Human_Waypoint_Object[Object_Id]).Substring(temp, 4);
						id= System.Convert.ToUInt16(temp_s);
						//## return waypoint position
						return Human_Waypoint[id];
					
					}else{
						//## extract id from string
						temp_s = ((string) Human_Waypoint_Object[Object_Id]).Substring(0, 4);
						id = System.Convert.ToUInt16(temp_s);
					
						//## set current waypoint zero
						Human_Waypoint_Object_current_waypoint[Object_Id] = 0;
						return Human_Waypoint[id];
						}
				default:
				
					return new Vector3(0, 0, 0);
			}

		}
		
		public void initWayPoint(){
				// Each chain starts as an empty string so that appending ids and casting to string
				// both work.
				for (int i = 0; i<300; i++){
				
					Human_Waypoint_Object[i] = string.Empty;
					Human_Waypoint_Object_nb_waypoint[i] = 0;
					Human_Waypoint_Object_current_waypoint[i] = 0;
				
					Waypoint_Object[i] = string.Empty;
					Waypoint_Object_nb_waypoint[i] = 0;
					Waypoint_Object_current_waypoint[i] = 0;
					}
				}
		
		public void ReadWayPointFile (){
			//## verify if it is already load
			if (isLoad == true)
				return;
			
			// Set before parsing, so a repeated call returns at once even while this one runs.
			isLoad = true;
			
			nb_line = 0;
			nb_dynamic_Object_load = 1;
			nb_dynamic_Human_load = 1;
			nb_total_create = 0;
			dynamic_car_general_distance_trigger = 0;
			initWayPoint();
			isLoad = true;
			string filename;
                // The file lives under the Plugins folder of the application's data path.
                filename = Path.Combine (Application.dataPath, "./Plugins/zWaypoint.txt");
			uiMessage.text="Read: " + filename;
			StreamReader objReader = new StreamReader(filename);
			// The first line is read and dropped, so the file's first line is never parsed.
			line = objReader.ReadLine();
			while (line!= null){
				line= objReader.ReadLine();
				if (line!= null){
					nb_line ++;
					// Splitting on whitespace turns repeated spaces into empty tokens, changing
					// the count that picks the record kind.
					string[] value = line.Split();
					switch (value.Length){
						// Two tokens make a key/value setting; unknown keys are ignored.
						case 2:
						 switch ((value[0]))
			           {
			               case "modulo_dynamic_human":
			                       modulo_dynamic_human = System.Convert.ToUInt16(value[1]);
			                       // Clamped to at least 1 so the modulo tests below never divide
			                       // by zero.
			                       if (modulo_dynamic_human < 1) modulo_dynamic_human = 1;
			                       break;
							   case "modulo_dynamic_car":
								   modulo_dynamic_car  = System.Convert.ToUInt16(value[1]);
								   if (modulo_dynamic_car < 1) modulo_dynamic_car = 1;
								   break;
							   case "dynamic_human_speed":
								   dynamic_human_speed = System.Convert.ToSingle(value[1], CultureInfo.InvariantCulture);
								   break;
							   case "dynamic_human_distance_trigger":
								   dynamic_human_distance_trigger= System.Convert.ToUInt16(value[1]);
								   break;
							   case "human_distance_wayPoint":
								   human_distance_wayPoint = System.Convert.ToUInt16(value[1]);
								   break;
							   case "ball_speed":
								   ball_speed = System.Convert.ToSingle(value[1], CultureInfo.InvariantCulture);
								   break;
							   case "ball_distance_trigger":
								   ball_distance_trigger = System.Convert.ToUInt16(value[1]);
								   break;
							   case "dynamic_car_distance_trigger":
								   dynamic_car_distance_trigger = System.Convert.ToUInt16(value[1]);
								   break;
							   case "dynamic_car_general_distance_trigger":
								   dynamic_car_general_distance_trigger = System.Convert.ToUInt16(value[1]);
								   break;
							   case "otherCar_whellforce":
								   otherCar_whellforce = System.Convert.ToSingle(value[1], CultureInfo.InvariantCulture);
								   break;
							   case "otherCar_rollfactor":
								   otherCar_rollfactor = System.Convert.ToSingle(value[1], CultureInfo.InvariantCulture);
								   break;
							   case "otherCar_volume":
								   otherCar_volume = System.Convert.ToSingle(value[1], CultureInfo.InvariantCulture);
								   break;
					}
					break;
					// Nine tokens make a waypoint record: route id at index 2, waypoint id at 4, X
					// at 6, Z at 8.
					case 9:
						
							//## load CarWayPoint & HumanWayPoint
						if (value[0] != "CarWayPoint:"  && value[0] != "HumanWayPoint:")
						{
							break;
						}

						ID_Obj = System.Convert.ToUInt16(value[2]);
						UInt16 id_waypoint = System.Convert.ToUInt16(value[4]);
						Way_pos_X = System.Convert.ToSingle(value[6], CultureInfo.InvariantCulture);
						Way_pos_Z = System.Convert.ToSingle(value[8], CultureInfo.InvariantCulture);
				                    //# store WayPoint
				
                    switch ((value[0]))
                    {
                        // Each point is stored at a fixed height of 0.01 and appended to its route
                        // chain in file order.
                        case "CarWayPoint:":
                            //## store WayPoint position
                            Waypoint[id_waypoint] = new Vector3(Way_pos_X, 0.01f, Way_pos_Z);
								
                            //## store WayPoint chain
                            Waypoint_Object[ID_Obj] = Waypoint_Object[ID_Obj] + id_waypoint.ToString("D4") + " ";
                            Waypoint_Object_nb_waypoint[ID_Obj] ++ ;
							            nb_total_create ++;
                            break;
                        case "HumanWayPoint:":
                          //## store WayPoint position
                          Human_Waypoint[id_waypoint] = new Vector3(Way_pos_X,0.01f, Way_pos_Z);
								
                          //## store WayPoint chain
                          Human_Waypoint_Object[ID_Obj] = Human_Waypoint_Object[ID_Obj] + id_waypoint.ToString("D4") + " ";
                          Human_Waypoint_Object_nb_waypoint[ID_Obj] ++;
							            nb_total_create ++;
                            break;
                      default:
                            break;
                     }
			break;
			// Eleven tokens make a plotter record: object id at 2, template type at 4, X at 6, Z
			// at 8, scenario id at 10.
			case 11:
						
				//## load CarPlotter or HumanPlotter
				if ((value[0] != "CarPlotter:") && (value[0] != "HumanPlotter:")) {

					break;
				}

				ID_Obj = System.Convert.ToUInt16(value[2]);

				// Records whose scenario id is above 100 are skipped.
				UInt16 temp_id = System.Convert.ToUInt16(value[10]);

				if (temp_id > 100)
				{
					break;
				}

				switch (value[0])
				{
					case "CarPlotter:":

						// Car object id 1 is never spawned.
						if (ID_Obj == 1)
						{
							break;
						}
						if (temp_id == 0) nb_dynamic_Object_load++;
						// Only unscenarized cars are thinned. Example with modulo 3: the counter
						// goes 2, 3, 4 for three such cars, so only the second spawns. The listed
						// ids always spawn.
						if (nb_dynamic_Object_load % modulo_dynamic_car != 0 
							&& temp_id == 0 && ID_Obj != 2 && ID_Obj != 3 && ID_Obj != 4 && ID_Obj != 65) {
							break;
						}
								
						UInt16 Car_Id = System.Convert.ToUInt16(value[4]);
								
						if (Car_Id < 31) {
							// Example: car type 12 gives row 2 and column 1, so Car_render[2] gets
							// mat[1].
							int row = (Car_Id-1)/5;
							int col = (Car_Id-1)-row*5;
							if (Car_render[row] != null && mat[col] != null) {
								Car_render[row].material = mat[col];
							}
						}
								
						if (Dynamic_Object[Car_Id] == null)
						{
							break;
						}

						// The height comes from the template, X and Z from the record.
						initPos = new Vector3(System.Convert.ToSingle(value[6], CultureInfo.InvariantCulture),
							                      Dynamic_Object[Car_Id].transform.position.y,
							                      System.Convert.ToSingle(value[8], CultureInfo.InvariantCulture));
						// Setting zero euler angles makes initRot the identity rotation.
						initRot.eulerAngles = new Vector3(0, 0, 0);
						GameObject clone1 = (GameObject)Instantiate(Dynamic_Object[Car_Id], initPos, initRot);
						clone1.name = "DynamicCar_" + value[2];
						nb_total_create ++;
						var temp_comp1 = (cgVehicule)clone1.GetComponent("cgVehicule");
						temp_comp1.car_id = System.Convert.ToUInt16(value[2]);
						temp_comp1.wheelForce = otherCar_whellforce;
						temp_comp1.carType = Car_Id;
						temp_comp1.scenario_id = temp_id;

						// Every audio source in the clone gets the configured volume and rolloff.
						foreach (AudioSource temp_audio in clone1.GetComponentsInChildren(typeof(AudioSource))) {
							temp_audio.volume = otherCar_volume;
							temp_audio.rolloffFactor = otherCar_rollfactor;
						}
						//## if has triggable by scenario
						if (temp_id != 0) {
							// A nonzero scenario id makes the car triggerable. Object 18 gets 21
							// less, for example 18 becomes -3.
							temp_comp1.hasTriggable = true;
							if (ID_Obj == 18) {
								temp_comp1.TriggerDistance  = dynamic_car_distance_trigger - 21;
							}else{
								temp_comp1.TriggerDistance  = dynamic_car_distance_trigger;
							}
						}else if (dynamic_car_general_distance_trigger != 0) {
							// Other cars get the general distance only when it is nonzero.
							temp_comp1.hasTriggable = true;
							temp_comp1.TriggerDistance  = dynamic_car_general_distance_trigger;
						}
						break;
					case "HumanPlotter:":
						// Same thinning as for cars, with its own counter, modulo and exempt ids.
						if (temp_id == 0) nb_dynamic_Human_load++;

						if (nb_dynamic_Human_load % modulo_dynamic_human != 0 
							&& temp_id == 0 && ID_Obj != 80 && ID_Obj != 87 && ID_Obj != 19 && ID_Obj != 81 && ID_Obj != 82 && ID_Obj != 83) {
							break;
						}
							
						// Counted before the skip below, so ids 42, 43 and 81 add to the total
						// without spawning.
						nb_total_create++;
							
						if (ID_Obj == 42 || ID_Obj == 43 || ID_Obj == 81 ) {break;}
							
						UInt16 Human_Id = System.Convert.ToUInt16(value[4]);
							
						if (Dynamic_Object[Human_Id] == null)
						{
							break;
						}
							
						initPos = new Vector3(System.Convert.ToSingle(value[6], CultureInfo.InvariantCulture),
							                      Dynamic_Object[Human_Id].transform.position.y,
							                      System.Convert.ToSingle(value[8], CultureInfo.InvariantCulture));
						initRot.eulerAngles = new Vector3(0, 0, 0);
						GameObject clone2 = (GameObject)Instantiate(Dynamic_Object[Human_Id], initPos, initRot);
						clone2.name = "Human_" + value[2];
						// Types below 47 are pedestrians driven by cgHuman.
						if (Human_Id < 47) {
							var temp_comp2 = (cgHuman)clone2.GetComponent("cgHuman");
							temp_comp2.human_id = System.Convert.ToUInt16(value[2]);
							temp_comp2.speed = dynamic_human_speed;
							temp_comp2.scenario_id = temp_id;
							//## if has triggable by scenario
							if (temp_id != 0) {
								temp_comp2.hasTriggable = true;
								temp_comp2.TriggerDistance  = dynamic_human_distance_trigger;
							}
						}
						// Types 47 and 49 use cgTriggerObject with the ball settings.
						if (Human_Id == 47 || Human_Id == 49) {
							var temp_comp3 = (cgTriggerObject)clone2.GetComponent("cgTriggerObject");
							temp_comp3.object_id = System.Convert.ToUInt16(value[2]);
							temp_comp3.speed = ball_speed;
							temp_comp3.scenario_id = temp_id;
							temp_comp3.TriggerDistance = ball_distance_trigger;
							// Scenario-triggered objects start with every renderer hidden.
							if (temp_id != 0) {
								foreach (Renderer temp_render in clone2.GetComponentsInChildren(typeof(Renderer))) {
									temp_render.enabled   = false;
								}
							}
						}

						break;
					default:
						break;
				}
				break;
			default:
				break;
		}
            }
        }
		objReader.Close();

		// After all clones exist, the templates can be destroyed so they do not stay in the scene.
		if (cgDacota3D.Destroy_plotter_object == true) {
			for (int i = 0; i < 50; i++){
				if (Dynamic_Object[i]!= null)
					Destroy(Dynamic_Object[i]);
			}
		}
	}
		
		
	public void Main ()
	{
	}
}
