using System;
using UnityEngine;

[Serializable]
public class cgTrafficLight : MonoBehaviour
{
	public Transform 	RootPlayerPosition ;
	public Renderer  tr_green;
	public Renderer  tr_gold;
	public Renderer  tr_red;
    public Material [] mat ;
	
	public int Id = 0;
	public int TriggerDistance = 25;
    /// <summary>
    /// 0, 1 and 2 are the states set by ChangeLight; other values leave the lamps as they are.
    /// </summary>
    public int Tr_Light_State = 3;
    // Det colour of the traffic light according to this state's value
    public int Special_Tr_Light_State = 1;
	public int nbCycle = 0;
    // Start time
    int InitTime = 0;
    // Green time
    int GreenTime = 8;
    // Gold(Orange) time
    int GoldTime = 2;
    // Red time
    int RedTime = 6;
	
	//DistanceTrigger
	float frontObjectDistance;
	float frontObjectDistanceX;
	float frontObjectDistanceZ;
	int   onStay = 0;
	
	MessageData	msgData = new MessageData();

    public void Start()
    {
        Init_Traffic_Light();
    }
    public void OnEnable()
    {
        Init_Traffic_Light();
    }

    public void Init_Traffic_Light()
	{
		//Hold the current time
		
		InitTime = (int)Time.time;
		
		onStay = 0;
        
		nbCycle	= 0;
		
        // Set the appropriate colour according to the state of the traffic light
        ChangeLight(0);
	}

    /// <summary>
    /// mat holds an unlit and a lit material per lamp: 0/3 for green, 1/4 for gold, 2/5 for red;
    /// each state lights exactly one lamp. Any other state changes nothing.
    /// </summary>
    public void ChangeLight(int state)
    {
        switch (state)
        {
            case 0:
			tr_green.material 			= mat[3];
            tr_gold.material 				= mat[1];
            tr_red.material 				= mat[2];
            Tr_Light_State = 0;
            break;
            case 1:
			tr_green.material 			= mat[0];
            tr_gold.material 				= mat[4];
            tr_red.material 				= mat[2];
            Tr_Light_State = 1;
            break;
            case 2:
            tr_green.material 			= mat[0];
            tr_gold.material 				= mat[1];
            tr_red.material 				= mat[5];
            Tr_Light_State = 2;
            break;
        }


    } 

}
