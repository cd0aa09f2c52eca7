/*
 * Shows a traffic sign by putting one material from mat on SignIndication. InitSign runs on Start
 * and on each OnEnable; it picks mat[3] for SigneType 11 and mat[0] for any other type.
 * changeSignTexture maps 0 to mat[2], 1 to mat[3] and anything else to mat[0].
 */
using System;
using UnityEngine;

[Serializable]
public class cgTrafficSign : MonoBehaviour
{
	public  Transform 	RootPlayerPosition ;
	public 	Renderer  	SignIndication;
    public 	Material 	[]mat;
	
	public 	int 		Id = 0;
	public	int 		TriggerDistance = 25;
    public 	int 		SigneType = 1;  
	
	
	//DistanceTrigger
	public 	float 		frontObjectDistance;
	public 	float 		frontObjectDistanceX;
	public 	float 		frontObjectDistanceZ;
	public 	int   		onEnter = 0;
	

	MessageData	msgData = new MessageData();
    // Use this for initialization
    public void Start()
    {
		InitSign();
    }
	
	public void changeSignTexture(int i)
    {
		switch(i)
        {
		case 0:
			SignIndication.material = mat[2];
			break;
		case 1:
			SignIndication.material = mat[3];
			break;
		default:
			SignIndication.material = mat[0];
			break;
		}
		

    }
	
	public void OnEnable()
    {
		InitSign();
    }
	
	public void InitSign()
	{
		onEnter = 0;
		
		if(SigneType == 11)
			SignIndication.material = mat[3];
		else
			SignIndication.material = mat[0];
	}
}
