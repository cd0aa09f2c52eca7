/*
 * Drives a physics car along its "Car" route from cgWayPoint. InitDynamicCar places the car at its
 * first waypoint facing the next one, kinematic and in carState 3. aaFixedUpdate acts only in
 * carState 2 with subState 1: its first call enables physics, and later calls steer and push
 * through UpdateWithTargetPosition. OnTriggerStay and OnCollisionStay set hasHit or hasContact to
 * brake. UpdateWithTargetPosition clears both flags after each call, so braking lasts only while
 * they keep being set.
 */
using System;
using UnityEngine;

[Serializable]
public class cgVehicule : MonoBehaviour 
{
    // Wheels relative transform
    public Transform frontLeftWheel;
    public Transform frontRightWheel;
    public Transform backLeftWheel;
    public Transform backRightWheel;
	
	public float wheelForce=0.9f;
    public float steerMaxAngle = 60;
	
	public AudioSource audioEngine ;
	public Transform RootPlayerPosition;
	
    public int     		car_id   			= 1;
    public int     		carState      		= 0;
    
	public float   	TriggerDistance =25.0f;
	
	public bool    		hasTriggable = false ;
	public int     		carType = 1;
	public int     		scenario_id = 0;
	
	public GUIText uiSpeed;
	
	private bool   				hasContact = false;
    private bool   				hasHit = false;

	
    private Vector3 firstWayPoint   ;
    private Vector3 activeWayPoint  ;
    private Vector3 currentWayPoint ;
    
	private Quaternion Trotation;

    string  trigerObjectType;
	
	
	float		dist 	= 0 ;
	Vector3 	relativePoint ;
	float 		frontObjectDistance 	= 0 ;
	float		frontObjectDistanceX 	= 0 ;
	float		frontObjectDistanceZ 	= 0 ;
	
	MessageData	msgData = new MessageData();
	
	public int subState=0;

    public void Awake()
    {
    		// Init	Speed
       		carState	= 0;
       		steerMaxAngle = 60f;
       		
       		// Replaces the inspector values, so wheelForce is 6 at runtime.
       		wheelForce = 6f;

			
			//Hold the rigid body
        	rigidbody.isKinematic = true;
			
			//Define the base sound
			
			audioEngine.maxVolume	= 3.1f;
		
		//Init collider radius
		if(car_id > 1)
		{
			// The other three wheels are moved to the front-left wheel's height.
			float MinHeightWheel = frontLeftWheel.position.y;
			
			Vector3 wheelPosition = backLeftWheel.position;
			wheelPosition.y = MinHeightWheel;
			backLeftWheel.position = wheelPosition;

      		wheelPosition = backRightWheel.position;
      		wheelPosition.y = MinHeightWheel;
      		backRightWheel.position = wheelPosition;

      		wheelPosition = frontRightWheel.position;
      		wheelPosition.y = MinHeightWheel;
      		frontRightWheel.position = wheelPosition;
			
			
			BoxCollider _collider 			= (BoxCollider)GetComponent(typeof(BoxCollider));
			
			// The box spans local z from 0 to 20, ahead of the origin, and is 4 wide and 0.5 high.
			_collider.size					= new Vector3(4,0.5f,20); 
						
			_collider.center				= new Vector3(0,0.35f,10); 
			 
			//Hold the WheelCollider
        	Component[] allWheels = GetComponentsInChildren(typeof(WheelCollider));
			float wheelRadius = 0 ;
			
		
			foreach (WheelCollider wheel in allWheels)
	   		{		
	   			// Only the first WheelCollider's radius is read, scaled by 1.5 (0.4 becomes 0.6).
	   			// With no wheels it stays 0 and the next loop does nothing.
	   			if(wheelRadius == 0)
	   			{
	   				wheelRadius = wheel.radius * 1.5f ;
	   				break;
	   			}
	   		}

		
            foreach (WheelCollider wheel in allWheels)
	   		{
	   			//Define Radius
	   			wheel.radius 				= wheelRadius ;
				// Every wheel gets the same radius and a suspension distance of 10% of it, for
				// example 0.06 for a radius of 0.6.
				wheel.suspensionDistance 	= wheelRadius *0.1f ;
			}

		}
		
		

    }
    
    public void InitDynamicCar()
    {

		
		if(car_id < 1) return;
		
        // Init a custom center of mass to make the car more stable. 
        rigidbody.centerOfMass				= new Vector3(0, 0, 0);
        rigidbody.inertiaTensorRotation		= Quaternion.identity;
        rigidbody.inertiaTensor				= new Vector3(1, 1, 2) * rigidbody.mass;
        rigidbody.AddRelativeForce(0, 0, 0);
        rigidbody.drag						= 10f;
      	rigidbody.angularDrag 				= 10f;
        rigidbody.isKinematic 				= true;

        // Set firstWayPoint
        
        firstWayPoint									= cgWayPoint.GetInitPosition("Car", car_id);
        transform.position								= firstWayPoint;

        // Set activeWayPoint
        activeWayPoint									= cgWayPoint.GetNextWayPoint("Car", car_id);
        Vector3 relativeVecteur							= activeWayPoint - firstWayPoint;
		
        // Counter direction 
        if(relativeVecteur != new Vector3(0, 0, 0))
        {
        	// Skipped for a zero vector, which happens when the next waypoint equals the first;
        	// the car then keeps its current rotation.
        	Trotation 					= Quaternion.LookRotation(relativeVecteur); 
        	transform.rotation			= Trotation;
        }
                

        carState										= 3;
		
		audioEngine.Stop();
		
		
		
		
		//Init state of trigger can strictly drive in strait way
		subState=0;
		
		// In subState 0, aaFixedUpdate and OnTriggerStay return at once.
		if(hasTriggable == true && RootPlayerPosition != null)			
			subState = 0 ;
		else
			subState = 1; 	
		
		hasContact = false ;
		
		// An exact float comparison. A car of another scenario that uses the shared dynamic
		// trigger distance is moved to y = -5.
		if( TriggerDistance == cgWayPoint.dynamic_car_distance_trigger && scenario_id != cgDacota3D.current_scenerio)
		{
			Vector3 position = transform.position;
			position.y = -5;
			transform.position = position;
		}
		
    }

    /// <summary>
    /// Unity sends no message with this name, so this runs only where it is called explicitly.
    /// </summary>
    public void aaFixedUpdate()
    {
		if(carState != 2 || subState != 1) return;

        // The first eligible call only releases the kinematic body; steering starts on the next
        // call.
        if (rigidbody.isKinematic == true)
        {
            rigidbody.isKinematic 	= false;
            rigidbody.WakeUp();
        }
        else
        {
            UpdateWithTargetPosition(activeWayPoint);
        }
    }

    public void OnTriggerStay(Collider trigObject)
    {
	
		if(car_id < 1) return;
		if(car_id == 1 && cgDacota3D.current_scenerio == 0) return;
		if(carState != 2 || subState != 1) return;
		
		if(trigObject.attachedRigidbody == null) return;
		
		relativePoint			= transform.InverseTransformPoint(trigObject.attachedRigidbody.position);
		 	
	 	// Objects less than 1 unit ahead, or behind the car, are ignored.
	 	if(relativePoint.z < 1) return;
		
		
		// The type is the first character of the rigidbody's name.
		trigerObjectType		= trigObject.attachedRigidbody.name.Substring(0,1);

		// Block if located in RZT zone
		if (trigerObjectType == "R" && relativePoint.x > -1.5f)
		{
						hasHit = true;
            		rigidbody.drag = 22f;
            		rigidbody.angularDrag = 10f;
		}
		
		// Block if located in DT zone
		if (trigerObjectType == "D" && relativePoint.x < 5 && relativePoint.x > -2.5f)
		{
						// For example, a "D" object at local x 3, z 6 lies inside the -2.5 to 5
						// band.
						hasHit = true;
            		rigidbody.drag = 22f;
            		rigidbody.angularDrag = 10f;
		}
		
		
		
		//	Control the car on the pass zone middle lane in scenario 1		
		if (trigerObjectType == "T" && relativePoint.x > 0 && relativePoint.z < 10 && scenario_id == 0)
		{
			// The light is found by name. On an enabled light, any Tr_Light_State other than 0
			// brakes the car when the light is within 10 units ahead and to the right.
			GameObject trafficLightObject = GameObject.Find(trigObject.attachedRigidbody.name);
			cgTrafficLight  trafficLight = (cgTrafficLight)trafficLightObject.GetComponent("cgTrafficLight");
			if(trafficLight.Tr_Light_State != 0 && trafficLight.enabled == true)
			{
				hasHit = true;
				rigidbody.drag = 22f;
            	rigidbody.angularDrag = 10f;
				
			}
		}
		
		
    }
	
	public void OnCollisionStay(Collision collisionInfo)
    {
		// Only car 1 in scenario 0 reacts, and only to colliders whose name starts with "H".
		if(car_id != 1) return;
		if(cgDacota3D.current_scenerio != 0 ) return;
		
			string collidertriggerObjectType = collisionInfo.collider.name.Substring(0,1);
			
			if(collidertriggerObjectType == "H")
			{
						hasContact = true;
            		
            		rigidbody.drag = 22;
            		rigidbody.angularDrag = 10;
            		rigidbody.AddRelativeForce(0, 0, 0);
			}
     }
     
     

    /**
     * Steer the car.
     *
     * steer = Clamp -steer- targetAngle .. +steer+
     */
    public void UpdateWithTargetPosition(Vector3 target)
    {
										
        Vector3 relativePoint 				= transform.InverseTransformPoint(target);
        
		
        // Uses the atan2 of local x over z. A target at local (1, 0, 1) gives 45 degrees; one
        // behind, such as (1, 0, -1), gives 135 and is clamped to 60.
        float steer 					    = Mathf.Atan2(relativePoint.x, relativePoint.z);
		
		
        steer 								*= Mathf.Rad2Deg;
        steer 								= Mathf.Clamp(steer, -steerMaxAngle, steerMaxAngle);

        // Only the front wheel transforms are rotated; no WheelCollider steer angle is set here.
        frontLeftWheel.localEulerAngles 	= new Vector3(0, steer, 0);

        frontRightWheel.localEulerAngles 	= new Vector3(0, steer, 0);
        
		if(hasContact == false && hasHit == false)
		{
				if(rigidbody.drag != 0.4f)		rigidbody.drag = 0.4f;
           		if(rigidbody.angularDrag != 0.05f)		rigidbody.angularDrag = 0.05f;
           		
				
				// Scaled by frame time: with wheelForce 6 and a deltaTime of 0.02, the force is
				// 2.4 per call.
				rigidbody.AddRelativeForce(0, 0, wheelForce*Time.deltaTime*20);
				
				
	        	// In turns sharper than 15 degrees above speed 10, drag 4 applies for this step;
	        	// the next call restores 0.4.
	        	if(Mathf.Abs(steer) > 15)
	        	{
	        		if(rigidbody.velocity.magnitude > 10)rigidbody.drag = 4;
	        	}
		
		}
		else
		{
			// Braking drag is written only when it is not already 22.
			if(rigidbody.drag != 22)
			{
            		rigidbody.drag = 22;
            		rigidbody.angularDrag = 10;
            }	


		}

        hasContact = false;
        hasHit = false;
        
    }
    

}
