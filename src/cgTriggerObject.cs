/*
 * Moves an object along its "Human" route from cgWayPoint, driven by the global
 * cgDacota3D.triggerObjectMode and its own object_state. Mode 1 returns the object to its first
 * waypoint, where it waits in state 4. Mode 2 makes it active in state 2; each Update then pushes
 * it toward the next waypoint while the player is near. After a full lap it brakes and falls under
 * gravity in state 3, which Update no longer leaves.
 */
using System;
using UnityEngine;

[Serializable]
public partial class cgTriggerObject : MonoBehaviour 
{
    public 	Transform 	RootPlayerPosition ;
    
    private Vector3 firstPosition;
    private Vector3 activeWayPoint;

    public int     	object_id   			= 1;
    public int      object_state = 0;
	public float   	TriggerDistance  		= 25f;
	public float   	speed   				= 1.2f;
	public float   	baseHeigt   			= 2.0f;
	public int     	scenario_id   			= 0;

    //DistanceTrigger
    public float frontObjectDistance;
    float frontObjectDistanceX;
    float frontObjectDistanceZ;
    float distanceWaypoint;

    int onStay = 0;
	
	MessageData	msgData = new MessageData();

    // Use this for initialization
    public void Start()
    {
			
        object_state = 0;
        // Replaces any TriggerDistance set in the inspector.
        TriggerDistance  = 20f;
		

			InitObjectPosition();
			
		// InitObjectPosition leaves the state at 4. Setting it back to 0 lets mode 1 reposition
		// the object on the next Update.
		object_state	= 0 ;
    }

    public void InitObjectPosition()
    {
			if(object_id < 1) return;
       
            firstPosition = cgWayPoint.GetInitPosition("Human", object_id);
            transform.position = firstPosition;
			Vector3 position = transform.position;
			// Object 49 sits at half the base height.
			if (object_id == 49) position.y = baseHeigt/2.0f;
			else position.y = baseHeigt;
			transform.position = position;
            activeWayPoint = cgWayPoint.GetNextWayPoint("Human", object_id);

            transform.rotation = Quaternion.identity;
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
			
			// Set constantForce
            constantForce.relativeForce = Vector3.zero;
	        constantForce.force = Vector3.zero;
			
            // With gravity off and low drag, the relative force alone moves the object at a steady
            // height.
            rigidbody.useGravity = false;
            rigidbody.drag = 0.1f;
            object_state = 4;
    }

    public void Update()
    {

        // Only states below 4 are reset, so an object that was just initialised is not
        // repositioned every frame.
        if (cgDacota3D.triggerObjectMode == 1 && object_state < 4)
        {
            object_state = 1;
        }

                // State 3 is checked before mode 2, so a finished object stays still even while
                // mode 2 holds.
                if (object_state == 3)
        {
            return;
        }
        

        if (cgDacota3D.triggerObjectMode == 2 && object_state != 2)
        {
            object_state = 2;
        }

        switch (object_state)
        {
            case 1:
                InitObjectPosition();
                break;
            case 2:

                Renderer _renderer = (Renderer)GetComponentInChildren(typeof(Renderer));
                if (scenario_id == cgDacota3D.current_scenerio) _renderer.enabled = true;
                else
                {
                    _renderer.enabled = false;
                    return;
                }
                

                // Horizontal distance to the player in this object's local frame. The sign of x
                // drops out when squared; for example, local (3, y, 4) gives 5.
                frontObjectDistanceX = 0 - transform.InverseTransformPoint(RootPlayerPosition.position).x;
                frontObjectDistanceZ = transform.InverseTransformPoint(RootPlayerPosition.position).z;
                frontObjectDistance = Mathf.Sqrt(Mathf.Pow(frontObjectDistanceX, 2) + Mathf.Pow(frontObjectDistanceZ, 2));
               
        		ForceUpdate();
        
        		//Check if neer By
        		distanceWaypoint = Vector3.Distance(activeWayPoint, transform.position);
				
        		// Within 2 units the next waypoint is taken. When that waypoint equals the start
        		// position (Unity's approximate Vector3 equality), the route is complete.
        		if (distanceWaypoint < 2)
				{
		    		activeWayPoint = cgWayPoint.GetNextWayPoint("Human", object_id);
						
					if(firstPosition == activeWayPoint)
					{	
						rigidbody.drag = 10;
			
						Vector3 relativeForce = constantForce.relativeForce;
						relativeForce.x = 0 ;
						relativeForce.z = 0.0f;
						constantForce.relativeForce = relativeForce;
						rigidbody.useGravity = true ;
				
						object_state = 3;
					}
	
				}
				
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// While the player is within TriggerDistance, turns toward activeWayPoint and pushes the object
    /// along its route at speed; farther away the push is zeroed.
    /// </summary>
    public void ForceUpdate()
    {
        Vector3 relativeForce = constantForce.relativeForce;
        relativeForce.x = 0;
        relativeForce.z = 0.0f;
        if (frontObjectDistance < TriggerDistance)
        {
            // Looking at a point at the object's own height turns it only about the vertical axis,
            // so the local-z force stays horizontal.
            transform.LookAt(new Vector3(activeWayPoint.x, transform.position.y, activeWayPoint.z));
            relativeForce.z = speed;
        }
        constantForce.relativeForce = relativeForce;
    }
}
