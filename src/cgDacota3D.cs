/*
 * Runs a driving-simulation scene's start-up and switches between scenarios. Start blanks the two
 * sequence tables, then Update calls phaseInialisation every frame while dacotaMode is 0. That
 * method steps a counter through timed stages: screen set-up, initDacota3D (which reads the config
 * file and places the player), car parameters, waypoints, network and LPT, and static objects,
 * before setting dacotaMode to 1. The config file fills shared static tables of per-scenario start
 * and end poses, scenario objects, traffic light ids and two-digit sequence strings. GetNextScreen
 * and GetNextScenario read ids from those strings, and changeScenario moves the player, shows that
 * scenario's objects and sets dacotaMode to 2.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

[Serializable]
public class cgDacota3D : MonoBehaviour
{	
	public static int current_scenerio = 1; //Debut au scenario numéro 1
	public static int network_send = 1;

	/// <summary>
	/// Indexed by scenario id 0–29. Slots 0 and 1 get defaults from scene transforms in
	/// initDacota3D, and any Scenario_start_end line in the config file can overwrite them.
	/// </summary>
	public static Vector3[] sceneario_init_pos =new Vector3[30];
	public static float[] sceneario_init_rot =new float[30];
	public static Vector3[] sceneario_end_pos =new Vector3[30];

	public static int scenario_objet_nb = 0;
	/// <summary>
	/// Filled from slot 1 up to scenario_objet_nb, and slot 0 is never used. The y value is a type
	/// code: 1 sign, 2 traffic light, 3 Drapeau, 4 line object, 5 point object.
	/// </summary>
	public static Vector3[] scenario_objet = new Vector3[900]; // id scenario, type, id objet
	
	// pour la creation et la destruction des feux
	public static int traffic_light_nb = 0;
	/// <summary>
	/// Also 1-based, up to traffic_light_nb. A light is recorded here even when its config line is
	/// too high in scenario id to enter scenario_objet.
	/// </summary>
	public static int[] traffic_light_object = new int[500];

	/// <summary>
	/// Each entry holds two-digit ids, each followed by one separator character, so entry k starts
	/// at character 3*k; the index is the number given on the config line.
	/// </summary>
	public static UnityScript.Lang.Array Screen_sequence = new UnityScript.Lang.Array(); 
	public static UnityScript.Lang.Array Scenario_sequence = new UnityScript.Lang.Array(); 
	/// <summary>
	/// These count entries within a sequence string, not characters; the character offset is three
	/// times the value.
	/// </summary>
	public static int current_screen_sequence=0;
	public static int current_scenario_sequence=0;
	
	public static bool Destroy_plotter_object = false;
	
	public GameObject targetPlayerCar;
	public GameObject targetPlayerCamera;
	public Transform startPosition;
	public Transform testPosition;
	public AudioListener audioPlayer;
	public Light sun;

	public GUIText uiSpeed;
	public int nb_Scenario = 0;
	/// <summary>
	/// An odd value means a stage is due to run, and an even value means it waits for its time
	/// gate; 14 means start-up is finished.
	/// </summary>
	int sequenceInitialisation;
	public GUIText uiMessage, uiTime, uiCenter, uiFps; 

	public GUITexture uiBlack;

	int i, j;
	Vector3 initPos;

	int nb_line;
	String objet_name;
	String line, info;
	int temp = 0;
	int temp_i, temp_t, temp_o;
	float temp_f;
	GameObject hand;

	object renderObject, scriptObject;
	
	//parametre de config
	public static bool displayCarInfo =false;
	public static bool networkMode = false;
	public static bool lptMode = false;
	public static int screenMode = 0;
	public static int dynCarMode = 0;
	public static int dynHumanMode = 0;
	public static int triggerObjectMode = 0;
	public static int dacotaMode = 0;
	public static int blinkerMode = 0;
	public static int trafficLightMode = 0;
	public static int trafficSignMode = 0;
	public static int scenarioOrder = 0;
	public static int playercontrolMode = 0;
	public static int playercameraMode = 0;
	bool autoConnectMaster = false;
	bool autoSendLPT = false;
	bool autoCreate = false;

	public static float distance_end = 0;
	public static float current_time = 0;
	float TimeLeft = 0;
	float FadeDurantion = 1.5f;
	int fadeDirection = 0;
	MessageData msgData = new MessageData();
	public float generalVolume = 1;    
	bool redoTraining = false;
	string supScID;
	int nbSupSc;
	string supChaineScenario, supChaineScreen;

	public void Start ()
	{
		sequenceInitialisation = 0;
		uiBlack.enabled = true;       
		// Audio stays muted while the black loading screen is shown.
		AudioListener.volume=0;
		dacotaMode=0;
		screenMode = 0;
		nbSupSc = 0;
		redoTraining = false;
		supChaineScenario = string.Empty;
		supChaineScreen = string.Empty;
		// Gives indices 0–39 an empty string, which GetNextScenario treats as an order with no
		// sequence.
		for (i =0; i<40; i++)
		{
			Screen_sequence[i] =string.Empty;
			Scenario_sequence[i] =string.Empty;
		}
	}

	// Runs the start-up one stage at a time until it ends.
	public void Update ()
	{
		if (dacotaMode == 0)
			phaseInialisation ();
	}
	//************************************************
	// analyse les actions a faire à l'initialisation
	//************************************************
	public void phaseInialisation ()
	{
		if (!uiCenter.enabled)
			uiCenter.enabled = true;
		if (!uiFps.enabled)
			uiFps.enabled = true;
		if (!uiBlack.enabled)
			uiBlack.enabled = true;
		// The gates are checked before the switch, so a stage runs in the same frame its gate
		// opens, and the next stage waits at least until the next frame. Stage n opens once about
		// n seconds have passed since the level loaded, so the stages run once each, in order.
		if ((Time.timeSinceLevelLoad > 1) && (sequenceInitialisation == 0))
		{
			sequenceInitialisation = 1;
		}
		if ((Time.timeSinceLevelLoad > 2) && (sequenceInitialisation == 2))
		{
			sequenceInitialisation = 3;
		}
		if ((Time.timeSinceLevelLoad > 3) && (sequenceInitialisation == 4))
			sequenceInitialisation = 5;
		if ((Time.timeSinceLevelLoad > 4) && (sequenceInitialisation == 6))
			sequenceInitialisation = 7;
		if ((Time.timeSinceLevelLoad > 5) && (sequenceInitialisation == 8))
			sequenceInitialisation = 9;
		if ((Time.timeSinceLevelLoad > 6) && (sequenceInitialisation == 10))
			sequenceInitialisation = 11;
		if ((Time.timeSinceLevelLoad > 7) && (sequenceInitialisation == 12))
			sequenceInitialisation = 13;


		switch (sequenceInitialisation)
		{
			//affichage écran noir pendant le chargement
			case 1 : 
				// lecture du fichier des textes du dacota (phrase pour l'affichage ecran)
				uiCenter.text = uiCenter.text + "Initialisation des consignes: ";
				// The component is reached by the object's scene name, and the method is invoked
				// by name through SendMessage.
				hand = GameObject.Find ("Screen");
				hand.GetComponent ("cgScreen").SendMessage ("initScreen");
				sequenceInitialisation = 2;  
				uiCenter.text = uiCenter.text + "OK\n";   
				// The loading phase uses screen mode 21, and stage 13 switches to 22.
				screenMode = 21;
				break;

			case 3 : 
				uiCenter.text = uiCenter.text + "Initialisation des scenarios : ";
				// This must run before stages 9 and 11, because the file it reads sets
				// autoConnectMaster, autoSendLPT and autoCreate, which those stages test.
				initDacota3D ();
				sequenceInitialisation = 4;   
				uiCenter.text = uiCenter.text + "OK\n";  
				break;
			case 5 :  
				uiCenter.text = uiCenter.text + "Initialisation vehicule du jouer : ";
				hand= GameObject.Find ("R_Player_Car");
				hand.GetComponent ("PlayerControl").SendMessage ("ReadCarParameter");
				sequenceInitialisation = 6; 
				uiCenter.text = uiCenter.text + "OK\n";  
				break;
			case 7 :
				uiCenter.text = uiCenter.text + "Creation des objets dynamiques : ";
				hand= GameObject.Find ("Waypoint");
				hand.GetComponent ("cgWayPoint").SendMessage ("ReadWayPointFile");
				sequenceInitialisation = 8;     
				uiCenter.text = uiCenter.text + "OK\n";
				break;
			case 9 :  
				uiCenter.text = uiCenter.text + "Initialisation des communications : \n";
				uiCenter.text = uiCenter.text + "Port TCP/IP : ";
				if (autoConnectMaster == true)
				{
					hand= GameObject.Find ("DacotaMaster");
					hand.GetComponent ("DacotaMaster").SendMessage ("initConnection");
					// SendMessage runs initConnection synchronously, so this flag already holds
					// the result of that call.
					if (DacotaMaster.netConnected == true)
						uiCenter.text = uiCenter.text + "OK\n";
					else
						uiCenter.text = uiCenter.text + "Fail\n";
				}
				else
					uiCenter.text = uiCenter.text + "none\n";

				uiCenter.text = uiCenter.text + "Port LPT : ";
				if (autoSendLPT == true)
				{
					// For LPT only the flag is set; no port is opened here.
					DacotaMaster.lptConnected = true;
					uiCenter.text = uiCenter.text + "OK\n";
				}
				else
					uiCenter.text = uiCenter.text + "none\n";

				sequenceInitialisation = 10;       
				break;
			case 11: 
				uiCenter.text = uiCenter.text + "Creation des objets statiques : ";
				if (autoCreate == true)
				{
					hand = GameObject.Find ("Plotter");
					hand.GetComponent ("cgPlotter").SendMessage ("ReadPlotterFile");
					uiCenter.text = uiCenter.text + "OK\n";
				}
				else 
					uiCenter.text = uiCenter.text + "none\n";
				sequenceInitialisation = 12;
				break; 
			case 13:
				uiCenter.text = string.Empty;
				uiMessage.text = string.Empty; 
				uiCenter.enabled = false;
				uiFps.enabled = false;
				// A non-zero dacotaMode stops Update from calling this method again.
				dacotaMode=1;
				sequenceInitialisation = 14; 
				screenMode = 22;
				break; 
		}
	}
	
	public void initDacota3D ()
	{  
		// Every mode flag is reset, so a repeated start-up begins from the same state.
		networkMode = false;
		lptMode = false;
		screenMode  = 21;
		dynCarMode  = 0;
		dynHumanMode  = 0;
		triggerObjectMode = 0;
		playercontrolMode = 0;
		playercameraMode  = 0;
		blinkerMode  = 0;
		trafficLightMode = 0;
		trafficSignMode  = 0;
		
		//test
		sceneario_init_pos[0] = testPosition.position;
		sceneario_init_rot[0] = 180;
		sceneario_end_pos[0] = testPosition.position;
		
		//start
		sceneario_init_pos[1] = startPosition.position;
		sceneario_init_rot[1] = 301.5F; 
		sceneario_end_pos[1] = testPosition.position;
		
		current_scenerio = 1;  
		current_time = 0;
		scenario_objet_nb  = 0;
		scenarioOrder = 0;
		redoTraining = false;

		// The file is read after the defaults are set so its values win, and goPosition runs after
		// it so the player uses the final pose.
		ReadDacotatInitFile ();
		goPosition (current_scenerio);
		// The camera has just been moved to the start pose, so this is the straight-line distance
		// from the start to the end point.
		distance_end = Vector3.Distance (sceneario_end_pos[current_scenerio], targetPlayerCamera.transform.position);
	}
	
	public int GetNextScreen ()
	{  
		int sequence;
		
		// Orders below 16 use screen sequence 1, and the others use sequence 2.
		if (scenarioOrder < 16)
			sequence = 1; 
		else 
			sequence = 2;
		
		// Reaching the end resets the position and returns 22 without reading. For example,
		// "05_12" (length 5) gives 5 at entry 0 (0+2≤5) and 12 at entry 1 (3+2≤5). Entry 2 gives
		// 8>5, so it returns 22.
		if (current_screen_sequence * 3 + 2 > ((string)Screen_sequence[sequence]).Length)
		{
			current_screen_sequence = 0;
			return 22;
		}
		
		string pointArray = ((string)Screen_sequence[sequence]).Substring (current_screen_sequence * 3, 2); 
		// Convert.ToUInt16 throws a FormatException if the two characters are not digits.
		UInt16 screenID = System.Convert.ToUInt16(pointArray);
		current_screen_sequence ++;
		return screenID;
	}
	
	public int GetNextScenario ()
	{
		// Outside orders 1 to 30, or for an order with an empty sequence, this returns scenario 0
		// and the sequence index is left unchanged.
		if ((scenarioOrder < 1) || (scenarioOrder > 30) || (((string)Scenario_sequence[scenarioOrder]).Length < 2))
		{
			return 0;
		}
		
		// Unlike screens, the end of a scenario sequence wraps to its first id and still returns
		// an id. With "01_02", entry 2 gives 8>2, so it resets and returns 1.
		if (current_scenario_sequence * 3 + 2 > ((string)Scenario_sequence[scenarioOrder]).Length)
			current_scenario_sequence = 0;
		
		string pointArray = ((string)Scenario_sequence[scenarioOrder]).Substring (current_scenario_sequence * 3, 2);
		// Keeps the chosen id text, followed by an underscore, in supScID.
		supScID = pointArray + "_";
		UInt16 scenarioID = System.Convert.ToUInt16(pointArray);
		current_scenario_sequence ++;
		return scenarioID;
	}
  
	public void changeScenario (int sc_id)
	{  
		// The player is moved before objects are shown or hidden.
		goPosition (sc_id);
		Hide_Show_Objet (sc_id);

		//preparation des objets du scenario d'entrainement
		dynCarMode = 1;
		dynHumanMode = 1;
		triggerObjectMode = 1;
		// cache la camera player autour de la caisse
		if (sc_id == 0) 
		{
			playercameraMode = 2;
			playercontrolMode = 0;
			trafficSignMode = 0;
			trafficLightMode = 0;
		}
		else
		{
			playercameraMode = 0; 
			playercontrolMode = 1;
			trafficSignMode = 1;
			trafficLightMode = 1;
		}
		// dacotaMode 2 marks a scenario as running; Update only acts in mode 0.
		dacotaMode = 2;
	} 
	
	// fonction pour cacher et afficher les objets en fonction du scenario en cours
	public void Hide_Show_Objet (int current_scenerio)
	{
		temp_i = 1;
		float id_sc;
		float type_obj;
		float id_obj; 
		
		// Walks scenario_objet from slot 1 through scenario_objet_nb; objects not found by name
		// are skipped.
		while (temp_i <= scenario_objet_nb)
		{	
			id_sc = scenario_objet[temp_i].x;
			type_obj = scenario_objet[temp_i].y;
			id_obj = scenario_objet[temp_i].z; 
			
			// The scene object's name is built from the type code and the numeric object id, and
			// type codes outside 1–5 look for "None".
			switch ((int)type_obj)
			{
				case 1:
					objet_name = "Sign_id" + id_obj;
					break;
				case 2: 
					objet_name = "TrafficLight_id" + id_obj;
					break;
				case 3:
					objet_name= "Drapeau_id" + id_obj;
					break;
				case 4: 
					objet_name= "Obj_Line_id_" + id_obj;
					break;
				case 5:
					objet_name = "Obj_Pt_id_" + id_obj;
					break;
				default :
					objet_name = "None";
					break;
			} 
			
			hand = GameObject.Find (objet_name);
			if (hand != null)
			{ 
				// For all types except traffic lights, renderers are on only when the entry's
				// scenario equals the argument.
				if (type_obj != 2) // le feux tricolore est gere à part cf plus loin   
				{
					// si l objet est other ou trafic sign
					renderObject = hand.GetComponentsInChildren	(typeof(Renderer));
					foreach (Renderer rendererObject in (Component[])renderObject)  
					{
						if (current_scenerio == id_sc)
						{
							rendererObject.enabled = true;
						}
						else 
						{
							rendererObject.enabled = false;
						}
					}
				} 
			
				// pour cacher les panneaux et feux
				if (type_obj == 1) // trafic sign
				{
					if (current_scenerio == id_sc) // si le panneau appartient au scenario seul le mesh d'affichage correspondant est affiche
					{
						// A sign in the current scenario returns to the height stored in
						// cgPlotter, and every other sign goes to y = -1000.
						float position_ori = cgPlotter.Traffic_Sign_baseHeight;
						Vector3 position = hand.transform.position;
						position.y = position_ori;
						hand.transform.position = position;
					}
					else
					{				
						float position_ori = -1000; // sinon il passe sous la map
						Vector3 position = hand.transform.position;
						position.y = position_ori;
						hand.transform.position = position;
					}
				} // fin trafic sign
				if (type_obj == 2) // trafic light
				{
					// A light with scenario 0 is shown in every scenario. A negative scenario id
					// means shown everywhere except the scenario with that absolute value: an id
					// of -3 is shown in scenario 5 and moved down in scenario 3.
					if ((id_sc == 0)||(current_scenerio == id_sc)) 
					{ 
						float position_ori = cgPlotter.Traffic_Light_baseHeight;
						Vector3 position = hand.transform.position;
						position.y = position_ori;
						hand.transform.position = position;
					}
					else
						if ((current_scenerio != 0-id_sc)&&(id_sc < 0))
					{
						float position_ori = cgPlotter.Traffic_Light_baseHeight; 
						Vector3 position = hand.transform.position;
						position.y = position_ori;
						hand.transform.position = position;
					}
					else
					{				
						float position_ori = -1000; // sinon il passe sous la map
						Vector3 position = hand.transform.position;
						position.y = position_ori;
						hand.transform.position = position;
				// fin feux commun et opposes 
					}
					
				}
				// Scripts are enabled only on an exact scenario match, so a common (0) or
				// negative-id light can be in place with its scripts disabled.
				if ((type_obj == 1) || (type_obj == 2))
				{
				// les feux tricolore et les panneaux ont des scripts a activer ou non
					scriptObject = hand.GetComponentsInChildren (typeof(MonoBehaviour));
					foreach (MonoBehaviour monoScript in (Component[])scriptObject)  
					{
						if (current_scenerio == id_sc)
						{
							monoScript.enabled = true;
						}
						else 
						{
							monoScript.enabled = false;
						}
					}
				}
					if (type_obj == 2)
					{
						// Every listed light is re-initialised whatever its visibility; the
						// component is looked up by type name.
						scriptObject = hand.GetComponent ("cgTrafficLight");
              if (scriptObject != null)
                 ((cgTrafficLight)scriptObject).Init_Traffic_Light (); 
              }
           }
         
			 temp_i ++;			
		}
	// reinitialise tous les feux tricolore
     i = 1;
		// A second pass re-initialises every light recorded from the file, including those left
		// out of scenario_objet, so listed lights get Init_Traffic_Light twice.
		while (i <= traffic_light_nb)
		{
			objet_name = "TrafficLight_id" + traffic_light_object[i] ;
			hand = GameObject.Find (objet_name);
			if (hand != null)
        {
			cgTrafficLight trafficLight = (cgTrafficLight)hand.GetComponent(typeof(cgTrafficLight)); 
			if (trafficLight != null)
				trafficLight.Init_Traffic_Light ();  
			}
			i ++;
			}
	}
  
   //fonction lors d'un changement de scenario
	public void goPosition (int pos)
	{
		// Car and camera get the same position and yaw; pos must be a scenario id from 0 to 29.
		targetPlayerCar.transform.position =  sceneario_init_pos[pos];
		targetPlayerCar.transform.eulerAngles  = new Vector3(0f, sceneario_init_rot[pos], 0f);
		
		targetPlayerCamera.transform.position = sceneario_init_pos[pos];
		targetPlayerCamera.transform.eulerAngles = new Vector3(0f, sceneario_init_rot[pos], 0f);
		// Velocity is cleared only for a non-kinematic body, so the car does not keep its old
		// speed at the new start.
		if (targetPlayerCar.rigidbody.isKinematic == false)
			targetPlayerCar.rigidbody.velocity = Vector3.zero;
	}

	public void ReadDacotatInitFile()
	{
		// Reads Plugins/zGame_Play.txt under the application's data folder.
		String fileName = Path.Combine (Application.dataPath,"./Plugins/zGame_Play.txt");
		uiMessage.text = "Read: " + fileName;
		using StreamReader theReader = new StreamReader (fileName);  
		
		// Counters are reset so a second read rebuilds the tables instead of appending to them.
		nb_Scenario =0; 
		scenario_objet_nb =0;
		traffic_light_nb = 0;
		
		nb_line=0;
		autoConnectMaster =false;
		autoSendLPT=false;
		
		// The first line is read and never parsed, because the loop reads again before it uses a
		// line.
		line = theReader.ReadLine ();
		while (line != null) 
		{
			line = theReader.ReadLine ();
			if (line != null) 
			{    
				nb_line++; // utile pour savoir a quelle ligne on se trouve en cas d'erreur
				// Lines are split on single spaces and dispatched by token count: 2 for settings,
				// 4 for sequences, 5 for objects and 10 for scenario poses; other counts are
				// ignored.
				var entries = line.Split (' '); 
				int nbel = entries.Length; 

				if (nbel == 2) //fading time et timer one place fading time = nb secondes fading
				{  
					if (entries[0] == "FadeDurantion")
						FadeDurantion = System.Convert.ToSingle (entries[1], CultureInfo.InvariantCulture);
					else if (entries[0] == "fog")
					{
						// Integer values go through ToUInt16, which throws on negative or
						// non-numeric text and stops the read.
						temp=System.Convert.ToUInt16 (entries[1]);
						if (temp == 1)
							RenderSettings.fog = true;
						else
							RenderSettings.fog = false;
					}
					else if (entries[0] == "fogDensity")
					{
						RenderSettings.fogDensity = System.Convert.ToSingle (entries[1], CultureInfo.InvariantCulture);
					}          
					else if (entries[0] == "Adresse_IP") 
						DacotaMaster.m_IPAdress = entries[1];
					else if (entries[0] == "TCP_Port")
						DacotaMaster.kPort = System.Convert.ToUInt16 (entries[1]);
					else if (entries[0] == "autoConnectNetwork")
					{
						temp=System.Convert.ToUInt16 (entries[1]);
						if (temp == 1)
							autoConnectMaster = true;
					}
					else if (entries[0] == "sendData_to_LPT")
					{
						temp=System.Convert.ToUInt16 (entries[1]);
						if (temp == 1)
							autoSendLPT = true;
					}
					else if (entries[0] == "autoCreate")
					{
						temp=System.Convert.ToUInt16 (entries[1]);
						if (temp == 1)
							autoCreate = true;
					}
					else if (entries[0] == "displayCarInfo")
					{
						temp=System.Convert.ToUInt16 (entries[1]);
						if (temp == 1)
							displayCarInfo = true;
						else displayCarInfo = false;
						if (displayCarInfo == true)
							uiSpeed.enabled = true;
						else
							uiSpeed.enabled = false;
					}
			else if (entries[0] == "Destroy_plotter_object")
			{
				temp=System.Convert.ToUInt16 (entries[1]);
				if (temp == 1)
					Destroy_plotter_object = true;
				else Destroy_plotter_object = false;
			}
					else if (entries[0] == "Sun_Intensity") 
					{
						sun.intensity = System.Convert.ToSingle (entries[1], CultureInfo.InvariantCulture);
					}
					else if (entries[0] == "ambientLightColor") 
					{  
						temp_f = System.Convert.ToSingle(entries[1], CultureInfo.InvariantCulture); 
						// Sets a grey ambient light; values outside 0–1 leave the ambient light
						// unchanged.
						if ((temp_f >= 0) && (temp_f <= 1))
						{
							Color color = new Color (temp_f, temp_f,temp_f, 1);
							RenderSettings.ambientLight = color;
						}  
					}
					else if (entries[0] == "generalVolume")
					{
						generalVolume = System.Convert.ToSingle (entries[1], CultureInfo.InvariantCulture);
						// Out-of-range values fall back to 1, so 15 or -2 both give 1.
						if ((generalVolume < 0) || (generalVolume > 12))
							generalVolume = 1;
					} 
			} 
         
				if (nbel == 4)//maping ecran et scenario /Screen_sequence:_[5]_00111 /Scenario_sequence:_[1]_012345678910111213141516171819202122232456
				{  
					if (entries[0] == "Screen_sequence:") 
					{
						// Token 2 is the table index and token 3 the sequence string; token 1 is
						// not read.
						temp=System.Convert.ToUInt16 (entries[2]);
                  Screen_sequence[temp] = entries[3]; 
               }
					else if (entries[0] == "Scenario_sequence:") 
					{
						temp=System.Convert.ToUInt16 (entries[2]);
						Scenario_sequence[temp] = entries[3]; 
					}
				}
                 
				if (nbel == 5) // creation des objets /SignPos_[1]_4000600 /Other_[23]_2000300
				{ 
					// The type comes from token 2, and lines with an unknown type are dropped
					// before anything is counted.
					if (entries[2] == "SignPos")
						temp_t=1;
					else if (entries[2] == "TrafficLight")
						temp_t=2;
					else if (entries[2] == "Drapeau")
						temp_t=3;
					else if (entries[2] == "ObjectLigne")           
				temp_t=4;
					else if (entries[2] == "ObjectPoint")           
				temp_t=5;
					else 
						temp_t=0;
					
					if (temp_t == 0) continue;
				
					// Token 1 becomes the x value that Hide_Show_Objet compares with the scenario
					// id; ToInt16 accepts negative values, which traffic lights use.
					temp_i=System.Convert.ToInt16 (entries[1]);  // id objet
					temp_o=System.Convert.ToUInt16 (entries[4]); // correspond a l id de l'objet dans le mesh

					// The light is counted before the limit check below, so it is re-initialised
					// even when its entry is not stored.
					if (temp_t == 2)// défini le nombre de feux (pour les lits dynamiques des feux) à retirer pour n'avoir que des feux statiques
					{
						traffic_light_nb ++;
						traffic_light_object[traffic_light_nb] = temp_o; 
					}
							
					// Entries whose first value is above 21 are not added to scenario_objet.
					if (temp_i > 21) continue; // valeur limite pour eviter les buffers overflow
         
					// Incremented before storing, so the first entry lands in slot 1.
					scenario_objet_nb ++;
					// ajoute l'objet au tableau
					scenario_objet[scenario_objet_nb] = new Vector3 (temp_i, temp_t, temp_o); 				} 
             
             if (nbel == 10) // mise en place du point de depart et de fin pour chaque scenario
				{
					if (entries[0] != "Scenario_start_end")
						continue;
					
					// $0=Scenario_start_end_at_S[id_scenario]_SxStart,SzStart_and_SxEnd,SzEnd_with_RotOrient
					temp_i=System.Convert.ToUInt16 (entries[2]); // id du scenario
         
					// ToUInt16 never yields a negative value, so in effect only ids above 29 are
					// skipped here.
					if ((temp_i < 0) || (temp_i > 29))
						continue;
      
					// Tokens 4 and 5 are the start x and z, tokens 8 and 9 the end x and z, and
					// token 6 the yaw. Both x and z are negated and y is fixed at 1, so "120.5"
					// and "-30" give (-120.5, 1, 30).
					sceneario_init_pos[temp_i] = new Vector3(0 - System.Convert.ToSingle (entries[4], CultureInfo.InvariantCulture), 1, 0 - System.Convert.ToSingle (entries[5], CultureInfo.InvariantCulture)); 
					sceneario_end_pos[temp_i] = new Vector3(0 - System.Convert.ToSingle (entries[8], CultureInfo.InvariantCulture), 1, 0 - System.Convert.ToSingle (entries[9], CultureInfo.InvariantCulture)); 
					sceneario_init_rot[temp_i] = System.Convert.ToSingle (entries[6], CultureInfo.InvariantCulture);
         
					nb_Scenario ++; 
            }         
			}// fin if line != null
		} // fin while
		theReader.Close ();
	}
	
	public string FormatTime (object time)
	{
		// The time is rounded once, to tenths, and everything comes from that value. For example,
		// 125.37 gives 1254 tenths: 02:05, and the fraction 1254 % 10 = 4, so "02:05.4".
		int fraction = System.Convert.ToInt32 (System.Convert.ToSingle (time) * 10); 
		int minutes = fraction / 600; 
		int seconds = fraction / 10 % 60;
		fraction = fraction % 10;
		string timeText = minutes.ToString ("d2") + ":" + seconds.ToString ("d2") + ("." + fraction);
		return timeText;
	}
} 
