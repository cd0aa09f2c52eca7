/*
 * Loads a car's tuning from a plain-text parameter file and formats times as text.
 * ReadCarParameter opens zCar_Param.txt under the game's data folder, skips its first line, and
 * matches each later line that splits into two or four tokens by its first token. It writes the
 * value straight into this component's fields, the camera, the car mesh transform, the rigidbody,
 * or the audio and wheel force of the scene object named R_AutoCar. After the last line it calls
 * changeWheelFriction, which copies the two friction factors into all four wheel colliders. Start
 * sets the engine volume and resets the input amounts and blinker duration.
 */
using UnityEngine;
using System.IO;
using System;
using System.Globalization;

/// <summary>
/// Most public tuning fields below start from their inspector or initializer values and are
/// replaced by ReadCarParameter when the parameter file names them.
/// </summary>
[System.Serializable]
public class PlayerControl : MonoBehaviour {

    /// <summary>
    /// These four colliders get their sideways and forward friction stiffness from
    /// changeWheelFriction, so all four must be assigned before that method runs.
    /// </summary>
    public WheelCollider Wheel_Front_Left;
    public WheelCollider Wheel_Front_Right;
    public WheelCollider Wheel_Back_Left;
    public WheelCollider Wheel_Back_Right;
    public Transform Graphic_Wheel_Front_Left;
    public Transform Graphic_Wheel_Front_Right;
    public Transform Graphic_Wheel_Back_Left;
    public Transform Graphic_Wheel_Back_Right;
    /// <summary>
    /// Only the local y of autoCarHead and CarHead is moved, by the autoCarHeadY and CarHeadY keys;
    /// x and z keep their scene values.
    /// </summary>
    public Transform autoCarHead;
    public Transform CarHead;
    /// <summary>
    /// The Field_of_view, farClipPlane and nearClipPlane keys write this camera's settings
    /// directly, with no range check.
    /// </summary>
    public Camera cam;
    /// <summary>
    /// The carMeshPos, carMeshRot and carMeshScale lines, each with three numbers, set this
    /// transform's local position, angles and scale.
    /// </summary>
    public Transform carmesh;
    public AudioSource audioEngine;
    /// <summary>
    /// One blinkerVolume line gives both blinker sources the same volume.
    /// </summary>
    public AudioSource audioBlinker_Left;
    public AudioSource audioBlinker_Right;
    public AudioClip audioGear0;
    public AudioClip audioGear1;
    public AudioClip audioGear2;
    public AudioClip audioGear3;
    public AudioClip audioGear4;
    public AudioClip audioGear5;
    public AudioClip audioGear6;



    private float steerAmount;
    private float motorAmount;
    private float brakeAmount;



    /// <summary>
    /// Replaced by the Axis_Torque key. The file keys for the fields below do not always match
    /// their names, so check the switch in ReadCarParameter when adding one.
    /// </summary>
    public float axisTorque = 20; //Total of torque at wheel - bigger values give more acceleration

    public float motorDampInc = 1; //Dynamic gain at acceleration poiters.  Zero disables the acceleration
    public float motorDampDec = 1; //Lateral gain at decceleration  Zero disables the decceleration

    public float motor_deadzone = 0.02f;  //Motor dead zone offset - attempt to compansate for bluetooth joystick issues
    public int motor_pow = 1; //Motor gain.  Changes how much motor will actuate as the user presses accelerates
    public int motor_exp = 0;  //Motor acceleration curve <0 decelerate ->linear 0 <accelerate

    public float Brake_deadzone = 0.07f;  //Wheel dead zone offset - attempt to compansate for bluetooth joystick issues
    public int Brake_pow = 1;  //Wheel gain.  Changes how much wheel will turn when user uses joystick
    public int Brake_exp = 0;  //Wheel turn curve <0 decelerate ->linear 0 <accelerate

    /// <summary>
    /// Set from the Brake_Strenght key, spelled that way in the file, and handBrakeStrength from
    /// Hand_Brake.
    /// </summary>
    public float brakeStrength = 10f; //The strength of your braking when user presses brake
    public float handBrakeStrength = 100f; //The strength of your braking when user presses e-brake

    public bool affectBrake = false; //Force feedback - when this item is true, then car will affect the forward friction wheel parameters

    /// <summary>
    /// Set from Brake_low_speed_bound, highSpeedBrake from Brake_hight_speed_bound and
    /// currentBrakeHighSpeed from Brake_HighSpeed.
    /// </summary>
    public float lowSpeedBrake = 45f; //adjust how much the car can break
    public float highSpeedBrake = 10f;
    public float currentBrakeHighSpeed = 50f; //the speed where the car will start to allow to break less

    /// <summary>
    /// The Drag key sets this field and the rigidbody drag at the same moment.
    /// </summary>
    public float defaultDrag = 1.5f; //the more the value, the faster car will stop when you let go of the accelerator
    /// <summary>
    /// Any correctcenterOfMass value that is nonzero after truncation sets this true. The reader
    /// only stores the three Center_of_mass fields below and does not apply them.
    /// </summary>
    public bool correctcenterOfMass = false; //Should Unity calculate the center of mass itself
    public float Center_of_massX = 0; //Center of mass
    public float Center_of_massY = 0;
    public float Center_of_massZ = 0;

    public float steer_deadzone = 0.07f;  //Steer dead zone offset - attempt to compansate for bluetooth joystick issues
    public int Steer_pow = 1;  //Steer gain.  Changes how much wheel will turn when user uses joystick
    public int Steer_exp = 0;  //Steer turn curve <0 decelerate ->linear 0 <accelerate

    /// <summary>
    /// Set from Steer_low_speed_angle, Steer_hight_speed_angle and HighSpeed.
    /// </summary>
    public float lowSpeedSteerAngle = 45f; //adjust how much the car can steer
    public float highSpeedSteerAngle = 10f;//adjust how much the car can steer
    public float highSpeed = 50f;//the speed where the car will start to allow to steer less

    /// <summary>
    /// Filled from the Wheel_type key, truncated to a whole number, so 1.9 gives 1.
    /// </summary>
    public int wheelType;

    /// <summary>
    /// changeWheelFriction writes these two factors as the stiffness of the sideways and forward
    /// friction curves of every wheel collider.
    /// </summary>
    public float Sideway_friction_factor = 1;
    public float Forward_friction_factor = 1;

    public Vector3 carmeshposition;
    /// <summary>
    /// Any nonzero audioEngine value turns this on. The base and modulo fields below are replaced
    /// by keys with the same names, and the modulo values are truncated to whole numbers.
    /// </summary>
    private bool audioEngineSet = false;
    private float audioEngineVolume_Base = 0.4f;
    private int audioEngineVolume_Modulo = 800;
    private float audioEnginePitch_Base = 0.8f;
    private int audioEnginePitch_Modulo = 500;

    public GUIText uiSpeed;
    public GUIText uiMotorRpm;
    public GUIText uiGear;
    public GUIText uiInfo;
    public GUIText uiMessage;
    public GUITexture uiBlack;

    /// <summary>
    /// Counts the lines read after the skipped first line in the last ReadCarParameter call,
    /// including blank and unrecognised ones.
    /// </summary>
    int nb_line = 0;

    /// <summary>
    /// The reader keeps only 2 or 3 here; any other value falls back to 2.
    /// </summary>
    int Mono_racing_axe = 2;

    float brakeCompute = 0;
    int maxBrake = 0;
    float steerCompute = 0;
    float steer;
    float maxSteer;
    float motor = 0, motor_previous = 0;
    float motorCompute;
    int brake = 0;
    float kmPerH;
    string info;
    float motorVelocity = 0;
    float accumulatedSpin_FL = 0;
    float accumulatedSpin_FR = 0;
    float accumulatedSpin_BL = 0;
    float accumulatedSpin_BR = 0;

    private MessageData msgData = new MessageData();
    /// <summary>
    /// temp and temp_f are scratch values that ReadCarParameter reuses for each parsed number; they
    /// hold no state between keys.
    /// </summary>
    private int temp = 0;
    private float temp_f = 0;
    /// <summary>
    /// Set from the moduloAutoPoolData key, truncated to a whole number.
    /// </summary>
    private int moduloAutoPoolData = 0;
    private int countSendData = 1;


    // Blinker management
    public AudioSource asLeft;
    public AudioSource asRight;
    public GUITexture guiLeft;
    public GUITexture guiRight;
    float blinker_leftCount = -1;
    float blinker_rightCount = -1;
    /// <summary>
    /// Both this and Blinker_tempo_decal are replaced from the parameter file, but Start resets
    /// this one to 5.
    /// </summary>
    float Blinker_Duration = 5;
    int indexBlinder = 0;
    float Blinker_tempo_decal = 3.1f;


    /// <summary>
    /// Unity calls Start once before the first frame update. Because it resets Blinker_Duration to
    /// 5, a duration loaded from the file holds only if the file is read after Start has run.
    /// </summary>
    void Start()
    {
        // audioEngine must be assigned, or this first line throws and the rest of Start is
        // skipped.
        audioEngine.volume = 0.3f;
        countSendData = 1;

        steerAmount = 0;
        motorAmount = 0;
        brakeAmount = 0;

        Blinker_Duration = 5;
    }

    /// <summary>
    /// Runs once per call and reads the whole file in one pass. A line that fails to parse throws
    /// out of the method, and settings from earlier lines stay applied.
    /// </summary>
    public void ReadCarParameter()
    {
            // Read Car Parameters files
            String fileName = Path.Combine(Application.dataPath, "./Plugins/zCar_Param.txt");
            // The path is shown before the file is opened, so it stays on screen even if the open
            // then fails.
            uiMessage.text = "Read: "+ fileName;

            using StreamReader sr = new StreamReader(fileName);
            nb_line = 0;
            // This first line is read and thrown away, so the file's first line is never treated
            // as a setting. The loop reads again before parsing, and the null returned at end of
            // file stops it.
            String line = sr.ReadLine();
            while (line != null)
            {
                line = sr.ReadLine();
                if (line != null)
                {
                    nb_line++;
                    // With no arguments, Split breaks on any whitespace, so tabs also separate
                    // tokens. Two spaces in a row give an empty token, so a line like "Drag  2"
                    // has three parts and is ignored.
                    var param = line.Split();
                    // Lines with any count other than two or four tokens, and unknown keys, are
                    // skipped without error.
                    if (param.Length == 2)
                    {
                        switch (param[0])
                        {

                            case "autoCarMotor":
                                // Values are read with a dot as the decimal separator, whatever
                                // the machine's culture; a bad value throws and stops the whole
                                // read.
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                // The object is looked up by name on each such line; if no object
                                // named R_AutoCar exists, the next line throws.
                                var R_AutoCar = GameObject.Find("R_AutoCar");
                                R_AutoCar.GetComponent<cgVehicule>().wheelForce = temp_f;
                                break;
                            case "autoCarVolume":
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                var R_AutoCar2 = GameObject.Find("R_AutoCar");
                                // This collects the sources on the object itself and its active
                                // children, so one value sets every one of them.
                                AudioSource[] tempas = R_AutoCar2.GetComponentsInChildren<AudioSource>();
                                foreach (AudioSource tempas2 in tempas)
                                {
                                    tempas2.volume = temp_f;
                                }
                                break;
                            case "autoCarPitch":
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                var R_AutoCar3 = GameObject.Find("R_AutoCar");
                                AudioSource[] tempas3 = R_AutoCar3.GetComponentsInChildren<AudioSource>();
                                foreach (AudioSource tempas4 in tempas3)
                                {
                                    // Pitch has a floor of 0.5: a value of 0.3 gives 0.5, and 1.2
                                    // stays 1.2.
                                    if (temp_f > 0.5F)
                                    {
                                        tempas4.pitch = temp_f;
                                    }
                                    else
                                    {
                                        tempas4.pitch = 0.5F;
                                    }

                                }
                                
                                break;
                            case "Mono_racing_axe":
                                // The value is truncated before the check: 3.7 gives 3 and is
                                // kept, while 4 or 1 falls back to 2.
                                Mono_racing_axe = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                if (Mono_racing_axe < 2 || Mono_racing_axe > 3) Mono_racing_axe = 2;
                                break;

                                // Blinker_Duration= Total Time for pilot to switch a blinker from left to right. While this value is reached pilot may toggle blinkers several times without doing anything.
                            case "Blinker_Duration": 
                                Blinker_Duration = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            // Only stored here; nothing in this class reads it.
                            case "Blinker_tempo_decal": 
                                Blinker_tempo_decal = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Field_of_view":
                                cam.fieldOfView = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "farClipPlane":
                                cam.farClipPlane = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "nearClipPlane":
                                cam.nearClipPlane = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            // The current local position is copied, only y is changed, and the
                            // whole vector is written back, because a transform's position
                            // components cannot be set one at a time.
                            case "autoCarHeadY":
                                float autoCarHeadY = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                Vector3 tempVectAutoCar = autoCarHead.localPosition;
                                tempVectAutoCar.y = autoCarHeadY;
                                autoCarHead.localPosition = tempVectAutoCar;
                                break;
                            case "CarHeadY":
                                float carHeadY = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                Vector3 tempVectCarHead = CarHead.localPosition;
                                tempVectCarHead.y = carHeadY;
                                CarHead.localPosition = tempVectCarHead;
                                break;

                            case "audioEngine":
                                temp = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                // The value is truncated first, so "0.5" counts as 0 and turns
                                // engine audio off.
                                if (temp == 0) audioEngineSet = false;
                                else audioEngineSet = true;
                                break;
                            case "audioEngineVolume_Base":
                                audioEngineVolume_Base = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "audioEngineVolume_Modulo":
                                audioEngineVolume_Modulo = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "audioEnginePitch_Base":
                                audioEnginePitch_Base = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "audioEnginePitch_Modulo":
                                audioEnginePitch_Modulo = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "blinkerVolume":
                                // The same text is parsed twice, once for each blinker.
                                audioBlinker_Left.volume = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                audioBlinker_Right.volume = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "moduloAutoPoolData":
                                moduloAutoPoolData = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            // The drag is stored and also applied to the rigidbody at once, so a
                            // later reset to defaultDrag restores the file's value.
                            case "Drag":
                                defaultDrag = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                rigidbody.drag = defaultDrag;
                                break;

                            case "Angular_Drag":
                                // Applied straight to the rigidbody and not kept in a field.
                                rigidbody.angularDrag = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "correctcenterOfMass":
                                temp = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                if (temp == 0) correctcenterOfMass = false;
                                else correctcenterOfMass = true;
                                break;

                            case "Center_of_massX":
                                Center_of_massX = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Center_of_massY":
                                Center_of_massY = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Center_of_massZ":
                                Center_of_massZ = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "useConeFriction":
                                temp = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                // Unlike the other flags, only a value that truncates to exactly 1
                                // turns this on, so 2 turns it off.
                                if (temp == 1) rigidbody.useConeFriction = true;
                                else rigidbody.useConeFriction = false;
                                break;
                            case "Wheel_type":
                                wheelType = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            // These two factors reach the wheels only when changeWheelFriction
                            // runs at the end of the read.
                            case "Forward_friction_factor":
                                Forward_friction_factor = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Sideway_friction_factor":
                                Sideway_friction_factor = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            // The keys from here to the end of this switch only store values in
                            // fields; none of them takes effect on the physics during the read.
                            case "Axis_Torque":
                                axisTorque = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Motor_deadzone":
                                motor_deadzone = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "MotorDampInc":
                                motorDampInc = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "MotorDampDec":
                                motorDampDec = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Motor_pow":
                                motor_pow = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Motor_exp":
                                motor_exp = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_deadzone":
                                Brake_deadzone = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_pow":
                                Brake_pow = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_exp":
                                Brake_exp = (int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_Strenght":
                                brakeStrength = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Hand_Brake":
                                handBrakeStrength = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_low_speed_bound":
                                lowSpeedBrake =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_hight_speed_bound":
                                highSpeedBrake =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Brake_HighSpeed":
                                currentBrakeHighSpeed =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Steer_deadzone":
                                steer_deadzone =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Steer_pow":
                                Steer_pow =(int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Steer_exp":
                                Steer_exp =(int)Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;

                            case "Steer_low_speed_angle":
                                lowSpeedSteerAngle =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "Steer_hight_speed_angle":
                                highSpeedSteerAngle =Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            case "HighSpeed":
                                highSpeed = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                break;
                            default:
                                break;
                        }
                    }
                    // A line has one token count, so at most one of the two switches can match it.
                    if (param.Length == 4)
                    {
                        switch (param[0])
                        {
                            // The three axes are written one at a time, each reading the current
                            // position back first. If the second or third number fails to parse,
                            // the earlier axes have already changed.
                            case "carMeshPos":
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                Vector3 tempVect = carmesh.localPosition;
                                carmesh.localPosition = tempVect = new Vector3(temp_f, tempVect.y, tempVect.z);
                                temp_f = Convert.ToSingle(param[2], CultureInfo.InvariantCulture);
                                tempVect = carmesh.localPosition;
                                carmesh.localPosition = tempVect = new Vector3(tempVect.x, temp_f, tempVect.z);
                                temp_f = Convert.ToSingle(param[3], CultureInfo.InvariantCulture);
                                tempVect = carmesh.localPosition;
                                carmesh.localPosition = tempVect = new Vector3(tempVect.x, tempVect.y, temp_f);
                                break;
                            // Angles are in degrees. Unity rebuilds localEulerAngles from the
                            // stored rotation, so an axis set earlier may read back as an
                            // equivalent value, such as 350 for -10, before the next axis is
                            // written.
                            case "carMeshRot":
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                Vector3 tempVectRot = carmesh.localEulerAngles;
                                carmesh.localEulerAngles = tempVectRot = new Vector3(temp_f, tempVectRot.y, tempVectRot.z);
                                temp_f = Convert.ToSingle(param[2], CultureInfo.InvariantCulture);
                                tempVectRot = carmesh.localEulerAngles;
                                carmesh.localEulerAngles = tempVectRot = new Vector3(tempVectRot.x, temp_f, tempVectRot.z);
                                temp_f = Convert.ToSingle(param[3], CultureInfo.InvariantCulture);
                                tempVectRot = carmesh.localEulerAngles;
                                carmesh.localEulerAngles = tempVectRot = new Vector3(tempVectRot.x, tempVectRot.y, temp_f);
                                break;
                            // No check is made here, so a zero or negative scale is applied as
                            // given.
                            case "carMeshScale":
                                temp_f = Convert.ToSingle(param[1], CultureInfo.InvariantCulture);
                                Vector3 tempVectScale = carmesh.localScale;
                                carmesh.localScale = tempVectScale = new Vector3(temp_f, tempVectScale.y, tempVectScale.z);
                                temp_f = Convert.ToSingle(param[2], CultureInfo.InvariantCulture);
                                tempVectScale = carmesh.localScale;
                                carmesh.localScale = tempVectScale = new Vector3(tempVectScale.x, temp_f, tempVectScale.z);
                                temp_f = Convert.ToSingle(param[3], CultureInfo.InvariantCulture);
                                tempVectScale = carmesh.localScale;
                                carmesh.localScale = tempVectScale = new Vector3(tempVectScale.x, tempVectScale.y, temp_f);
                                break;
                            default:
                                break;
                        }
                    }

                }
            }
            // If any line throws, the file is still closed when the method ends, but the friction
            // below is not applied.
            sr.Close();
            // Called last so that friction factors from any line in the file are used, wherever
            // they appear.
            changeWheelFriction();
    }

    /// <summary>
    /// Only the stiffness of each curve is changed; the curves' other values stay as the colliders
    /// had them. The method can also be called on its own after the factor fields change.
    /// </summary>
    public void changeWheelFriction()
    {
        // WheelFrictionCurve is a struct, so each curve is copied out, changed and assigned back.
        // Changing the copy alone would leave the collider unchanged.
        WheelFrictionCurve tmp;

        tmp=Wheel_Front_Left.sidewaysFriction;
        tmp.stiffness = Sideway_friction_factor;
        Wheel_Front_Left.sidewaysFriction=tmp;

        tmp = Wheel_Front_Right.sidewaysFriction;
        tmp.stiffness = Sideway_friction_factor;
        Wheel_Front_Right.sidewaysFriction = tmp;

        tmp = Wheel_Back_Left.sidewaysFriction;
        tmp.stiffness = Sideway_friction_factor;
        Wheel_Back_Left.sidewaysFriction = tmp;

        tmp = Wheel_Back_Right.sidewaysFriction;
        tmp.stiffness = Sideway_friction_factor;
        Wheel_Back_Right.sidewaysFriction = tmp;

        // Same copy, change and write-back for the forward curves, with the forward factor.
        tmp = Wheel_Front_Left.forwardFriction;
        tmp.stiffness = Forward_friction_factor;
        Wheel_Front_Left.forwardFriction = tmp;

        tmp = Wheel_Front_Right.forwardFriction;
        tmp.stiffness = Forward_friction_factor;
        Wheel_Front_Right.forwardFriction = tmp;

        tmp = Wheel_Back_Left.forwardFriction;
        tmp.stiffness = Forward_friction_factor;
        Wheel_Back_Left.forwardFriction = tmp;

        tmp = Wheel_Back_Right.forwardFriction;
        tmp.stiffness = Forward_friction_factor;
        Wheel_Back_Right.forwardFriction = tmp;
    }



    public string FormatTime(object time)                                
    {
        // The time is rounded once, to tenths, and the minutes, seconds and tenth digit all come
        // from that value, so 59.6 shows as "00:59.6".
        var timeInt = Convert.ToInt32(Convert.ToDouble(time) * 10);
        // There are 600 tenths in a minute. Minutes are not wrapped into hours, so 7200 seconds
        // shows as "120:00.0".
        int min = timeInt / 600;
        // The tenths are first cut to whole seconds, then wrapped to 0 to 59. For 835 tenths: 835
        // / 10 = 83, 83 % 60 = 23, and min is 1, giving "01:23.5".
        int sec = timeInt / 10 % 60;
        // The tenth digit is the last digit of the tenths, e.g. 83.46 gives 835 tenths and so
        // 5; negative times give a negative digit.
        int frac = timeInt % 10;


        // "d2" pads to at least two digits but does not cut longer numbers, so 5 minutes shows as
        // "05".
        string niceTime = min.ToString("d2") + ":";             
        niceTime += sec.ToString("d2");
        // The tenth digit is added without padding, since it is always a single digit for times
        // that are not negative.
        niceTime += "." + frac.ToString();
        return niceTime;
    }

    public void Main()
    {
    }
}
