/*
 * Moves one traffic vehicle each FixedUpdate. It settles speed from collision state,
 * TrafficManager's slow-down flag and the distance tiers. A right-way vehicle then advances along
 * +z, and a left-way vehicle along -z turned 180 degrees in yaw. The vehicle may steer into
 * another lane, x is clamped to ±8, and the vehicle is moved ahead or behind once it is too far
 * from the player. OnEnable resets all state, picks direction and lane from TrafficManager's
 * shared static counters and raises TOTAL_TRAFFIC_VEHICLE, which OnDisable lowers. Contact with
 * other vehicles zeroes speed through Stop or manageCollision, which save the previous speed in
 * runTimeSpeed and restore it after a delay.
 */
using UnityEngine;
using System.Collections;

public class TrafficSpeed : MonoBehaviour 
{
	public bool isRightWayVehicle;
    bool[] vehicleDirection = { true, false };
	GameObject player;
    // Speedvalues
	int[] speedsArr = { 20, 20, 20, 20, 20 };
	/// <summary>
	/// Forward speed in units per second. Zero marks a stopped vehicle, and the recovery and tier
	/// code in FixedUpdate leaves a zero speed alone.
	/// </summary>
	public float speed;
    int speedBeforTurn;
    //Position of vehicle
	Vector3 trafficPosition;
	float distanceWithPlayer;
    //PositionForLane
    float[] lanesArr = { 7f, 2.5f, -2.5f, -7f };
	float steeredAmount;
    //Booleans
    bool isChangingLane = false;
    bool isCollided = false;
    int currentLane;
    int changeLaneinDirection;
    float initializedTime = 0;
    /// <summary>
    /// Last lane index this vehicle chose in one-way repooling. The value 10 matches no lane, so
    /// this vehicle's first draw is accepted.
    /// </summary>
    int lastRandomGenratedLane = 10;
    /// <summary>
    /// Speed saved before a stop and restored afterwards. Stop and manageCollision only overwrite
    /// it with a nonzero speed, so a second stop keeps the original value.
    /// </summary>
    public float runTimeSpeed = 25f;
    /// <summary>
    /// True during the one-second hold in reSet. It blocks further Stop calls from collisions and
    /// front triggers, and it tells StartVehicle whether a new stop has begun.
    /// </summary>
    public bool isTrafficStayTrigger = false;
    /// <summary>
    /// -1 means no lane target. Real targets are the lane centres 7, 2.5, -2.5 and -7, so -1 can't
    /// be mistaken for one of them.
    /// </summary>
    public float targetX = -1f;
    public bool isChenginLineNotAllowed =false;
    void Start () 
    {
        speed = speedsArr[Random.Range(0, 5)];
        player = GameObject.FindGameObjectWithTag("Player");
        targetX = -1f;
        isChenginLineNotAllowed = false;
        isCollidedWithPlayer = false;
        isResetCollisionInProcess = false;
	}
    bool changeLine;
    bool isEligibleForchangeLine;
    /// <summary>
    /// Shared by all vehicles; each one overwrites it with the player's position in FixedUpdate.
    /// </summary>
    public static Vector3 playerPosition = new Vector3(0, 0, 0);
    public bool isCollidedWithPlayer;
    public bool isResetCollisionInProcess;
    /// <summary>
    /// Height the vehicle is put back to on enable, after a crash and whenever it drifts beyond
    /// ±0.6 in y.
    /// </summary>
    public float StartY;
    VehicleBackLights_Simple lights;
    /// <summary>
    /// During a slow-down, speed falls by 0.15 per physics step to a floor of 10, then rises by the
    /// same step back to speedsArr[0]. Example: going from 20 down to 10 takes about 67 steps.
    /// </summary>
    float SpeedSlowDownfactor = 0.15f;
    float SlowDownSpeed = 10f;
    /// <summary>
    /// When traffic vehicle enabled
    /// </summary>
    private void OnEnable()
    {
        resetDataMembers();
        // Together with the decrement in OnDisable, this makes the manager's count rise and fall
        // as vehicles are enabled and disabled.
        TrafficManager.TOTAL_TRAFFIC_VEHICLE++;
        
        lights = gameObject.GetComponent<VehicleBackLights_Simple>();
    }

    /// <summary>
    /// When traffic vehicle get disabled
    /// </summary>
    void OnDisable()
    {
        TrafficManager.TOTAL_TRAFFIC_VEHICLE--;
        lights = null;
    }

    /// <summary>
    /// reset all the trafficvehicle data
    /// </summary>
    void resetDataMembers()
    {
        isEligibleForchangeLine = false;

        // y is set to StartY here and is carried into the lane position chosen below.
        transform.position = new  Vector3(0,StartY,transform.position.z);

        isResetCollisionInProcess = false;
        targetX = -1f;
        isChangingLane = false;
        isCollided = false;
        isChenginLineNotAllowed = false;

        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].enabled = true;
        }
        isCollidedWithPlayer = false;
        Rigidbody rigidBody = gameObject.GetComponentInChildren<Rigidbody>();
        // GetComponentInChildren also searches this object itself. Physics and collision detection
        // are switched back on for the rigidbody it finds.
        rigidBody.isKinematic = false;
        rigidBody.detectCollisions = true;

        if (TrafficManager.isOneWayTraffic)
        {
            isRightWayVehicle = true;
        }
        else
        {
            // On two-way roads the direction is a 50/50 pick, since Random.Range(0, 2) returns 0
            // or 1.
            isRightWayVehicle = vehicleDirection[Random.Range(0, 2)];
            
        }


        if (!TrafficManager.isOneWayTraffic && isRightWayVehicle)
        {
            // Right-way vehicles alternate between lanesArr[0] and lanesArr[1] (x 7 and 2.5)
            // through the shared counter, so consecutive right-way spawns use different lanes.
            trafficPosition = new Vector3(lanesArr[TrafficManager.LAST_LANE_RIGHT_WAY], transform.position.y, transform.position.z);
            TrafficManager.LAST_LANE_RIGHT_WAY++;
            TrafficManager.LAST_LANE_RIGHT_WAY = TrafficManager.LAST_LANE_RIGHT_WAY % 2;
            transform.position = trafficPosition;
        }
        else if (!TrafficManager.isOneWayTraffic && !isRightWayVehicle)
        {
            // Left-way vehicles alternate the same way between lanesArr[2] and lanesArr[3] (x -2.5
            // and -7).
            trafficPosition = new Vector3(lanesArr[TrafficManager.LAST_LANE_LEFT_WAY], transform.position.y, transform.position.z);
                if (TrafficManager.LAST_LANE_LEFT_WAY == 2)
                {
                    TrafficManager.LAST_LANE_LEFT_WAY = 3;
                }
                else
                {
                    TrafficManager.LAST_LANE_LEFT_WAY = 2;
                }
            transform.position = trafficPosition;
        }
        else if (TrafficManager.isOneWayTraffic)
        {
            int laneIndex = Random.Range(0, 4);
            // The lane is drawn again until it differs from the previous one-way spawn's lane, so
            // two one-way spawns in a row never share a lane.
            while (laneIndex == TrafficManager.LAST_SPAWN_ID)
            {
                laneIndex = Random.Range(0, 4);
            }
            TrafficManager.LAST_SPAWN_ID = laneIndex;
            
            trafficPosition = new Vector3(lanesArr[TrafficManager.LAST_SPAWN_ID], transform.position.y, transform.position.z);
            // LAST_LANE cycles 0, 1, 2 here, but the position is taken from LAST_SPAWN_ID.
            TrafficManager.LAST_LANE++;
            TrafficManager.LAST_LANE = TrafficManager.LAST_LANE % 3;
            transform.position = trafficPosition;
        }
        

        if (!TrafficManager.isOneWayTraffic && isRightWayVehicle)
        {
            // Keeps a two-way right-way vehicle on the positive-x side by moving it to 2.5 if it
            // sits below 1.
            if (transform.position.x < 1f)
            {
                trafficPosition = new Vector3(2.5f, transform.position.y, transform.position.z);
                transform.position = trafficPosition;
            }

        }
        if (TrafficManager.isOneWayTraffic && !isRightWayVehicle)
        {
            if (transform.position.x > -0.5f)
            {
                trafficPosition = new Vector3(-2.5f, transform.position.y, transform.position.z);
                transform.position = trafficPosition;
            }
            
        }

        speed = speedsArr[Random.Range(0, 5)];
        int ran=5;
        if (GameConstants.GameVariable.DISTANCE > GameConstants.MAX_DISTANCE_CHANGE_PROBALITY)
        {
            ran = Random.Range(0, 25);
        }
        else if (GameConstants.GameVariable.DISTANCE > GameConstants.MAX_DISTANCE_CHANGE_PROBALITY*2)
        {
            ran = Random.Range(0, 35);
        }
        else
        {
            ran = Random.Range(0, 40);
        }
        // A draw below 15 makes the vehicle eligible for one lane change. That is 15 of 25 (60%)
        // past MAX_DISTANCE_CHANGE_PROBALITY and 15 of 40 (37.5%) otherwise.
        if(ran<15)
        {
            isEligibleForchangeLine = true;
        }
        
            // Integer draw from 40 to 69. FixedUpdate starts the lane change once the player is
            // closer than this.
            distanceToChangeLane = Random.Range(40, 70);
        StartCoroutine(ResetPosition());
    }

    IEnumerator FreezeAfterCrash()
    {
        yield return new WaitForSeconds(1);
        // One second after the crash, the body's movement and rotation are frozen in every axis.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
    }
    
    IEnumerator ResetCollisionState()
    {
        yield return new WaitForSeconds(2);
        // Clears the player-collision flags two seconds later, so FixedUpdate stops taking its
        // early return.
        isCollidedWithPlayer = false;
        isResetCollisionInProcess = false;
    }
    float distanceToChangeLane = 50;
    IEnumerator ResetPosition()
    {
        yield return new WaitForSeconds(0.1f);
        // A tenth of a second after enabling, reapplies only the lane x chosen in
        // resetDataMembers, keeping the current y and z.
        transform.position = new Vector3(trafficPosition.x, transform.position.y, transform.position.z);
    }

    IEnumerator ChangeLineEN()
    {
        // Delay before the lane change. Left-way vehicles wait 1 or 2 seconds, since integer
        // Random.Range excludes its maximum. Right-way vehicles wait 0.5 seconds at rpm 80 and up,
        // 1 or 2 seconds above rpm 50, and 2 to 4 seconds otherwise.
        float randomeRang =1;
        if (!isRightWayVehicle)
        {
            randomeRang = Random.Range(1, 3);
        }
        else if(UserPrefs.rpmValue >= 80f)
        {
            randomeRang = 0.5f;
        }
        else if (UserPrefs.rpmValue > 50f)
        {
            randomeRang = Random.Range(1, 3);
        }
        else 
        {
            randomeRang = Random.Range(2, 5);
        }
        yield return new WaitForSeconds(randomeRang);
        changeLine = true;
        setTargetXForLaneChange();
        
        
    }

    public void ChangeLine()
    {
        // Each call moves x by 0.04 toward targetX. Moves toward ±2.5 are clamped so the vehicle
        // lands exactly on the lane. Moves toward ±7 are not clamped and end on the first call
        // after passing the target. Example: from 2.5 toward 7, about 113 steps reach 7.02, and
        // the next call falls to the final else, which clears targetX and the indicator.
        if (targetX != -1f&&!isChenginLineNotAllowed)
        {
            Vector3 currentPos = transform.position;
            if (targetX < 0)
            {
                if (currentPos.x > targetX && targetX == -2.5f)
                {
                    currentPos.x -= 0.04f;
                    if (currentPos.x < -2.5f)
                    {
                        currentPos.x = -2.5f;
                    }
                    if (lights)
                    {
                        lights.TurnLeft();
                    }
                }
                else if (currentPos.x < targetX && targetX == -2.5f)
                {
                    currentPos.x += 0.04f;
                    if (currentPos.x > -2.5f)
                    {
                        currentPos.x = -2.5f;
                    }
                    if (lights)
                    {
                        lights.TurnRight();
                    }

                }
                else if (currentPos.x > targetX && targetX == -7f)
                {
                    currentPos.x -= 0.04f;
                    if (lights)
                    {
                        lights.TurnLeft();
                    }
                }
                else
                {
                    // The target has been reached or passed. targetX goes back to -1, so later
                    // calls only switch the indicator off; changeLine stays true.
                    changeLine = true;
                    targetX = -1f;
                    if (lights)
                    {
                        lights.StopTurning();
                    }
                }
                
            }
            else if (targetX > 0)
            {
                if (currentPos.x > targetX && targetX == 2.5f)
                {
                    currentPos.x -= 0.04f;
                    if (currentPos.x < 2.5f)
                    {
                        currentPos.x = 2.5f;
                    }
                    if (lights)
                    {
                        lights.TurnLeft();
                    }
                }
                else if (currentPos.x < targetX && targetX == 2.5f)
                {
                    currentPos.x += 0.04f;
                    if (currentPos.x > 2.5f)
                    {
                        currentPos.x = 2.5f;
                    }
                    if (lights)
                    {
                        lights.TurnRight();
                    }
                }
                else if (currentPos.x < targetX && targetX == 7f)
                {
                    currentPos.x += 0.04f;
                    if (lights)
                    {
                        lights.TurnRight();
                    }
                }
                else if (currentPos.x > targetX && targetX == -2.5f)
                {
                    currentPos.x -= 0.04f;
                    if (lights)
                    {
                        lights.TurnLeft();
                    }
                }
                else
                {
                    changeLine = true;
                    targetX = -1f;
                    if (lights)
                    {
                        lights.StopTurning();
                    }
                }
                
            }
            else
            {
                changeLine = true;
                targetX = -1f;
                if (lights)
                {
                    lights.StopTurning();
                }
            }
            
            gameObject.transform.position = currentPos;
            
        }
        else
        {
            // With no target, or with lane changes blocked, this only makes sure the indicator is
            // off.
            if (lights)
            {
                lights.StopTurning();
            }
        }
    }
 
    void setTargetXForLaneChange()
    {
        // The current lane is judged from x. x exactly 0, x from 5 to 5.5, and the mirrored range
        // on the negative side all give no target.
        float currentX = transform.position.x;

        if (TrafficManager.isOneWayTraffic)
        {
            if (currentX > 5.5f)
            {
                // From the outer lane at 7, there is a 1 in 3 chance of crossing to -2.5 and a 2
                // in 3 chance of moving in to 2.5. The lane at -7 mirrors this below.
                int val = Random.Range(0, 3);
                if (val == 0)
                {
                    targetX = -2.5f;
                }
                else
                {
                    targetX = 2.5f;
                }
            }
            else if (currentX > 0f && currentX < 5f)
            {
                // From 2.5 the odds are even between 7 and -2.5. From -2.5 they are even between
                // -7 and 2.5.
                int val = Random.Range(0, 2);
                if (val == 0)
                {
                    targetX = 7f;
                }
                else
                {
                    targetX = -2.5f;
                }
            }
            else if (currentX < 0f && currentX > -5f)
            {
                int val = Random.Range(0, 2);
                if (val == 0)
                {
                    targetX = -7f;
                }
                else
                {
                    targetX = 2.5f;
                }
            }
            else if (currentX < -5.5f)
            {
                int val = Random.Range(0, 3);
                if (val == 0)
                {
                    targetX = 2.5f;
                }
                else
                {
                    targetX = -2.5f;
                }
            }
            else
            {
                targetX = -1f;
            }
        }
        else if (isRightWayVehicle)
        {
            // Two-way right-way vehicles swap between their own two lanes, 7 and 2.5. Left-way
            // vehicles below swap between -2.5 and -7.
            if (currentX > 5.5f)
            {
                targetX = 2.5f;
            }
            else if (currentX > 0f && currentX <= 5.5f)
            {
                targetX = 7f;
            }
            else
            {
                targetX = -1f;
            }
        }
        else
        {
            if (currentX < 0f && currentX >= -5.5f)
            {
                targetX = -7f ;
            }
            else if (currentX < -5.5f )
            {
                targetX = -2.5f;
            }
            else
            {
                targetX = -1f;
            }
        }


    }
       
	void FixedUpdate () 
    {

        // In a crash outside FREE mode, the vehicle is pinned at StartY with speed 0 on every step
        // and frozen once, after one second. The return skips all movement.
        if (GameConstants.IS_COLLIDED && GameConstants.GameProperties.CURRENT_MODE != GameConstants.GameProperties.FREE && isCollidedWithPlayer)
        {
            transform.position = new Vector3(transform.position.x, StartY , transform.position.z);
            speed = 0;
            if (!isResetCollisionInProcess)
            {
                isResetCollisionInProcess = true;
                StartCoroutine(FreezeAfterCrash());
            }
            
            return;
        }

        // Player contact without a game-ending crash holds the vehicle for two seconds through
        // ResetCollisionState. The guard flag keeps a single coroutine running.
        if (isCollidedWithPlayer)
        {
            speed = 0;
            if (!isResetCollisionInProcess)
            {
                isResetCollisionInProcess = true;
                StartCoroutine(ResetCollisionState());
            }
            
            return;
        }
        if (TrafficManager.IS_SLOW_DOWN_LITTLE)
        {
            if (speed > SlowDownSpeed)
            {
                speed -= SpeedSlowDownfactor;
                if (speed < SlowDownSpeed)
                {
                    speed = SlowDownSpeed;
                }
            }
        }
        else if (!TrafficManager.IS_SLOW_DOWN_LITTLE)
        {
            // Recovery only runs for a moving vehicle, so a vehicle halted by Stop or
            // manageCollision waits for its coroutine to restore speed.
            if ( speed < speedsArr[0]  && speed != 0)
            {
                speed += SpeedSlowDownfactor;
                if (speed > speedsArr[0] )
                {
                    speed = speedsArr[0] ;
                }
            }
        }
        // Past 2500 these tiers overwrite speed on every step, so the slow-down ramp above only
        // shows below 2500 or at the exact tier boundaries. Example: at distance 6000 a moving
        // vehicle runs at 15.
        if (GameConstants.GameVariable.DISTANCE > 2500f && GameConstants.GameVariable.DISTANCE < 5000f && speed != 0)
        {
            speed = 18f;
        }
        else if (GameConstants.GameVariable.DISTANCE > 5000f && GameConstants.GameVariable.DISTANCE < 7500f && speed != 0)
        {
            speed = 15f;
        }
        else if (GameConstants.GameVariable.DISTANCE > 7500f && GameConstants.GameVariable.DISTANCE < 10000f && speed != 0)
        {
            speed = 12f;
        }
        else if (GameConstants.GameVariable.DISTANCE > 10000f && speed != 0)
        {
            speed = 10f;
        }
		initializedTime += Time.deltaTime;
		playerPosition = player.transform.position;
        if (isRightWayVehicle)
		{
				manageRightTraffic();
		}	
        else 
		{
				manageLeftTraffic();
		} 

        // Fires once per enable, because the eligibility flag is cleared before the target is
        // chosen.
        if (distanceWithPlayer < distanceToChangeLane && isEligibleForchangeLine)
        {
            
            isEligibleForchangeLine = false;
            changeLine = true;
            setTargetXForLaneChange();
            
        }
        if (changeLine)
        {
            ChangeLine();
        }

        if (transform.position.x < -8f)
        {
            transform.position = new Vector3(-8f , transform.position.y, transform.position.z);
        }
        else  if (transform.position.x > 8f)
        {
            transform.position = new Vector3(8f , transform.position.y, transform.position.z);
        }
       
    }



    /// <summary>
    /// Starts a stop-and-restart cycle: the vehicle stays stopped for 1 second, then speed is
    /// restored 0.5 seconds later.
    /// </summary>
    public void  Stop()
    {
        StartCoroutine(reSet());
    }

    IEnumerator reSet()
    {
        isTrafficStayTrigger = true;
        // Saving only a nonzero speed keeps the value from before the first of several overlapping
        // stops.
        if (speed != 0f)
        {
            runTimeSpeed = speed;
        }
        speed = 0f;
        if (lights)
        {
            lights.ApplyBrake();
        }
        yield return new WaitForSeconds(1);
        isTrafficStayTrigger = false;
        StartCoroutine(StartVehicle());

    }

    IEnumerator StartVehicle()
    {
        yield return new WaitForSeconds(0.5f);
        // If another Stop began during the half-second wait, this cycle skips the restore and the
        // newer cycle restores speed later.
        if (!isTrafficStayTrigger)
        {
            if (lights)
            {
                lights.StopBrake();
            }
            speed = runTimeSpeed;
        }
    }

    void manageRightTraffic()
	{
		
		Vector3 currentPosition = transform.position;
		// Speed is per second and is scaled by the physics step.
		currentPosition.z += speed * Time.deltaTime ;
       
		// A vehicle knocked beyond ±0.6 in y snaps back to StartY.
		if (currentPosition.y >= 0.6f || currentPosition.y <= -0.6f )
		{
			currentPosition.y = StartY;		
		}

        if (!TrafficManager.isOneWayTraffic && isRightWayVehicle)
        {

            if (transform.position.x < 1f)
            {
                // A two-way right-way vehicle left of x 1 is nudged 0.12 per step toward its own
                // side.
                currentPosition.x += 0.12f;
            }
        }
        
		if (!isCollided)
		{
			transform.position = currentPosition;
		}
        // Rotation is reset to face +z on every step.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        distanceWithPlayer = Vector3.Distance(playerPosition, transform.position);
        // A vehicle more than 80 units behind the player is moved 190 ahead. One more than 300
        // units ahead is moved 130 back.
        if (playerPosition.z > transform.position.z && distanceWithPlayer > 80f)
            {
                repoolTrafficVehicle(190);
            }


            else if (playerPosition.z < transform.position.z && distanceWithPlayer > 300f)
            {
                repoolTrafficVehicle(-130);
            }
	}

    
            void manageLeftTraffic()
		{
			
			Vector3 currentPosition = transform.position;
			// Left-way vehicles travel toward -z and are moved 200 ahead once they are more than
			// 30 units behind the player.
			currentPosition.z -= speed * Time.deltaTime ;

        if (currentPosition.y >= 0.6f || currentPosition.y <= -0.6f )
        {
            currentPosition.y = StartY;		
        }
        if (!TrafficManager.isOneWayTraffic && !isRightWayVehicle)
        {
            if (transform.position.x > -1f)
            {
                currentPosition.x -= 0.12f;
            }
        }
			if (!isCollided)
			{
				transform.position = currentPosition;
			}

			transform.rotation = Quaternion.Euler(new Vector3(0, 180f, 0));
			distanceWithPlayer = Vector3.Distance(playerPosition, transform.position);

        if (playerPosition.z > transform.position.z && distanceWithPlayer > 30f)
			{
                repoolTrafficVehicle(200);
			}
	}
		
		
	
    void repoolTrafficVehicle(int changeInPosition)
    {
            int laneIndex ;
			Vector3 currentPosition = transform.position;
            // One-way roads take any lane except the one this vehicle last chose here, which is
            // its own field and not the shared LAST_SPAWN_ID. On two-way roads, right-way vehicles
            // get index 0 or 1 (7, 2.5) and left-way vehicles get 2 or 3 (-2.5, -7).
            if(TrafficManager.isOneWayTraffic)
            {
                while(true)
                {
                    laneIndex = UnityEngine.Random.Range(0,4);
                    if(laneIndex != lastRandomGenratedLane)
                    {
                        lastRandomGenratedLane = laneIndex;
                        break;
                    }
                }
            }
            else if(isRightWayVehicle)
            { 
              laneIndex = UnityEngine.Random.Range(0,2);
            }
            else
            {
                laneIndex = UnityEngine.Random.Range(2,4);
            }

			currentPosition.z += changeInPosition;
			currentPosition.x = lanesArr[laneIndex];
			transform.position = currentPosition;
            transform.gameObject.Recycle();
    }


    void OnCollisionStay(Collision collision)
    {

        if (collision.collider.CompareTag("vehicle_body") && !isTrafficStayTrigger)
        {
            // This is the x gap between the two colliders' objects. Within ±1.7 the cars count as
            // sharing a lane, since lane centres are at least 4.5 apart, so contact with a car in
            // a neighbouring lane doesn't stop them.
            float xGap = collision.contacts[0].thisCollider.gameObject.transform.position.x - collision.contacts[0].otherCollider.gameObject.transform.position.x;
            if (xGap < 1.7f && xGap > -1.7f)
            {
                Stop();
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // The vehicle behind in the direction of travel yields. For right-way (+z) that is the
        // smaller z, and for left-way (-z) the larger z; only this vehicle's direction is checked.
        // Example: a right-way vehicle at z 100 that meets one at z 105 stops for 0.6 seconds.
        if (collision.collider.tag == "TrafficVehicle")
        {
            float otherZ = collision.collider.transform.position.z;
            float thisZ = collision.contacts[0].thisCollider.transform.position.z;
            if (isRightWayVehicle)
            {
                if (thisZ <= otherZ)
                {
                    manageCollision();
                }
                else if (otherZ < thisZ)
                {
                    TrafficSpeed lastTraffic = collision.collider.gameObject.GetComponent<TrafficSpeed>();
                    if (lastTraffic)
                    {
                        lastTraffic.manageCollision();
                    }
                }

            }

            


            else
            {
                if (thisZ > otherZ)
                {
                    manageCollision();
                }
                else if (otherZ >= thisZ)
                {
                    TrafficSpeed lastTraffic = collision.collider.gameObject.GetComponent<TrafficSpeed>();
                    if (lastTraffic)
                    {
                        lastTraffic.manageCollision();
                    }
                }
            }
        }
    }
    public void manageCollision()
    {
        // Uses the same nonzero-only save as reSet. After 0.6 seconds, reSetTraffic restores
        // runTimeSpeed without any condition.
        if (speed != 0)
        {
            runTimeSpeed = speed;
        }
        speed = 0;

        StartCoroutine(reSetTraffic());
    }

    IEnumerator reSetTraffic()
    {
        yield return new WaitForSeconds(0.6f);
        speed = runTimeSpeed;
    }
}
