/*
 * Drives the player vehicle forward along z each physics step and steers it sideways, with speed
 * set by auto-acceleration, braking, boost and a ramp based on distance travelled. FixedUpdate
 * first raises a speed cap from the distance covered, then calls controlVehicleAccelration. That
 * method forces auto-acceleration and tilt mode on, updates speed, publishes it to
 * UserPrefs.rpmValue and moves the transform within ±maxXLimit. Input arrives through public
 * handlers: leftSteer/RightSteer and Accelerate/Brake set flags read there, while
 * LeftSwipe/RightSwipe pick a 1-based lane and set targetX, which controlVehicle eases toward.
 * Global GameConstants flags for game over, collision and boost gate the speed branches.
 */
using UnityEngine;
using System.Collections;
public class CarMovement : MonoBehaviour {
	
    /// <summary>
    /// Lane x positions indexed by lane - 1; lane runs from 1 to 3, so the array needs at least
    /// three entries.
    /// </summary>
    public float[] lanePositions;

    public Vector3 raycasting_postion;
    bool tempAccelrateValue;
	public GameObject player;
	public bool isJump;

    bool accelrate;
    bool isBrakePressed;
    float x;
    float startY;
    GameObject playerBodyMesh;
    /// <summary>
    /// 1-based lane index, kept between 1 and 3 by the swipe handlers; it starts in the middle
    /// lane.
    /// </summary>
    private int lane = 2;
	public bool isCollidedWithTraffic;
	private bool isAcceleration=true;
    bool isGameOver;
	bool isBackToOrignal;
    VehicleAnimationController animController;

    /// <summary>
    /// isLeftSteer and isRightSteer follow held buttons, while the shouldSmoothly flags and
    /// smoothSteerDone drive the coast-down after a button is released.
    /// </summary>
    bool isLeftSteer, isRightSteer, shouldSmoothlyRightSteer, shouldSmoothlyLeftSteer, smoothSteerDone;
    public GameObject playerBody;
    Quaternion initialbodyRotation;
    public float MAX_SPEED = 80f;
    public float MIN_SPEED = 10f;
    /// <summary>
    /// Per-step change added to x while a steer button is held; the smooth value is recomputed from
    /// it on each release.
    /// </summary>
    private float LEFT_RIGHT_STEER_VALUE = 0.008f, LEFT_RIGHT_STEER_VALUE_SMOOTH = 0.005f;
    public float speed = 10f;
    private float steerFactor = 1f, speedIncreament = 0.1f, speedDecreamentOnBreak = 5f;
    /// <summary>
    /// Half-width of the road: the vehicle's x is kept within ±3.6.
    /// </summary>
    private float maxXLimit = 3.6f;
    /// <summary>
    /// Step per controlVehicle call when easing x toward targetX.
    /// </summary>
    private float increamentFactor = 0.15f;
    private float targetX;
    private AudioSource Run_Sound;
    private bool isLeftSwipEnable = true, isRightSwipeEnable = true;

    VehicleManager vehicleManager;

    /// <summary>
    /// Ignored in tilt mode, which controlVehicleAccelration switches on every step. A left press
    /// also cancels right, so only one direction is held at a time; a release clears only the left
    /// flag.
    /// </summary>
    public void leftSteer(bool isDown)
    {
        if (GameConstants.GameProperties.IS_TILT_MODE)
        {
            return;
        }
        if (isDown)
        {
            isLeftSteer = true;
            isRightSteer = false;
        }
        else
        {
            isLeftSteer = false;
        }
    }


    /// <summary>
    /// Mirror of leftSteer for the right button.
    /// </summary>
    public void RightSteer(bool isDown)
    {
        if (GameConstants.GameProperties.IS_TILT_MODE)
        {
            return;
        }
        if (isDown)
        {
            isLeftSteer = false;
            isRightSteer = true;
        }
        else
        {
            isRightSteer = false;
        }
    }

    #region for swipe controll
    /// <summary>
    /// Moves one lane left unless already at lane 1, then blocks both swipe directions for 0.3 s
    /// through enableSwipe. Example: lane 2 becomes 1 and targetX becomes lanePositions[0]. Does
    /// nothing while IS_AUTO_NOT_SWIPE is set.
    /// </summary>
    public void LeftSwipe()
    {
        if (GameConstants.IS_AUTO_NOT_SWIPE)
        {
            return;
        }
        if (isLeftSwipEnable)
        {
            LogManager.Log("Left Movement", LogManager.LogType.GENERAL);
            if (lane > 1)
            {
                lane--;
                targetX = lanePositions[lane - 1];
                isLeftSwipEnable = false;
                Invoke("enableSwipe", 0.3f);
            }
        }
    }

    /// <summary>
    /// Same as LeftSwipe to the right. The lane &lt; 3 check shares the enable condition, so a
    /// swipe at lane 3 starts no 0.3 s lockout.
    /// </summary>
    public void RightSwipe()
    {
        if (GameConstants.IS_AUTO_NOT_SWIPE)
        {
            return;
        }
        if (isRightSwipeEnable && lane < 3)
        {
            lane++;
            targetX = lanePositions[lane - 1];
            isRightSwipeEnable = false;
            Invoke("enableSwipe", 0.3f);
        }
    }

    /// <summary>
    /// Invoked 0.3 s after a lane change; it re-enables both directions together, so a left swipe
    /// also blocks right swipes for that time.
    /// </summary>
    public void enableSwipe()
    {
        isLeftSwipEnable = true;
        isRightSwipeEnable = true;
    }
    #endregion


    /// <summary>
    /// Drops to MIN_SPEED and raises the global collision flag; with IS_COLLIDED set, the
    /// accelerate and boost-increase branches in controlVehicleAccelration are skipped.
    /// </summary>
    public void resetSpeed(bool isCollided)
    {
       
        speed = MIN_SPEED; isCollidedWithTraffic = isCollided; isGameOver = true;
        GameConstants.IS_COLLIDED = true;
    }


    /// <summary>
    /// Static, so every CarMovement instance shares it. It holds a lean value: raw
    /// Input.acceleration.x in tilt mode, or a button-driven value clamped to ±1 that decays by
    /// 0.03 per step after release.
    /// </summary>
    private static float BikerSteerFactor = 0;
    void Start()
    {
        // The AudioSource is looked up in the children of the Player-tagged object, so that object
        // must exist and carry one, or the Stop call below throws.
        player=GameObject.FindGameObjectWithTag("Player");
        startY = transform.position.y;
        Run_Sound = player.GetComponentInChildren<AudioSource>();
        Run_Sound.Stop();
        if (UserPrefs.isSound)
        {
            // Play's argument is a delay counted in audio samples, so the run sound starts late
            // rather than at once.
            Run_Sound.Play(70000);
        }
        animController = new VehicleAnimationController();
        isJump = false;
        initialbodyRotation = playerBody.transform.rotation;
        // Snaps onto the starting lane and aims targetX at it, so controlVehicle begins with no
        // sideways offset.
        transform.position = new Vector3(lanePositions[lane-1],transform.position.y, transform.position.z);
        targetX = lanePositions[lane-1];
        
    }

    void Update()
    {
        if (playerBody)
        {
            // Pins the body's local x and z to zero each frame, leaving only its local y free.
            playerBody.transform.localPosition = new Vector3(0f, playerBody.transform.localPosition.y, 0f);
        }
    }
    
    /// <summary>
    /// Threshold, in units of DISTANCE / 10, for the next one-step speed rise; it doubles after
    /// each rise.
    /// </summary>
    private int  lastIncDistance = 200;
    void FixedUpdate()
	{
        // DISTANCE / 1000 * 100 equals DISTANCE / 10, so the first rise needs a rounded value
        // above 200 (DISTANCE of about 2005), the next above 400, then above 800. Each rise also
        // sets MAX_SPEED to the new speed, so the cap climbs with distance.
        if (Mathf.Round(GameConstants.GameVariable.DISTANCE / 1000f * 100f) > lastIncDistance)
        {

            if (speed < 25f)
            {
                speed++;
                lastIncDistance += lastIncDistance;
                MAX_SPEED = speed;
            }
        }
        // Hard ceiling of 25 on both speed and MAX_SPEED. Boost can lift speed past this inside
        // controlVehicleAccelration, but the next FixedUpdate clamps it back.
        if (speed > 25f)
        {
            speed = 25f;
            MAX_SPEED = speed;
        }

        controlVehicleAccelration();
	}

	/// <summary>
	/// Moves forward by speed per second and eases x toward targetX by increamentFactor per call,
	/// snapping to it once it would overshoot. Example: after RightSwipe from lane 2 to 3, x grows
	/// 0.15 per call until it equals lanePositions[2]. Rightward easing is allowed only in lanes 2
	/// and 3 and leftward only in lanes 1 and 2, matching where a swipe can land.
	/// </summary>
	private void controlVehicle()
	{
        if (!animController)
        {
            animController = new VehicleAnimationController();
        }
		// On game over, speed drops by 2 per call to a floor of 0, and the position is not
		// updated.
		if(GameConstants.IS_GAME_OVER)
		{
            speed -= 2;
            if (speed <= 0)
            {
                speed = 0;

            }
			return;
		}

		Vector3 v=this.transform.position;
		v.z+=speed * Time.deltaTime;

		if(v.x < targetX)
		{
			if(lane == 3 || lane == 2)
			{
				v.x += increamentFactor;
				if(v.x > targetX)
				{ 
					v.x = targetX;
				}
			}
		}
		else if(v.x > targetX)
		{
			if(lane == 1 || lane == 2)
			{
				v.x -= increamentFactor;
				if(v.x < targetX)
				{ 
					v.x = targetX;
				}
			}
		}

		transform.position = v;	
	}

    public void rayCasting()
    {
    }

	private void controlVehicleAccelration()
	{
		// Same game-over decay as controlVehicle; the early return skips all steering and
		// movement.
		if(GameConstants.IS_GAME_OVER)
		{
            
            speed -= 2;
            if (speed <= 0)
            {
                speed = 0;
            }
			return;
		}
        // Forces auto-acceleration on every step, so accelrate follows only Time.timeScale, and
        // any value set through Accelerate is replaced while the game runs.
        GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE = true;
        if (GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE && Time.timeScale > 0f)
        {
            accelrate = true;
        }                                         // Make flase when timescale is zero
        else if (GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE && Time.timeScale == 0)
        {
            accelrate = false;
        }
        // Forces tilt mode on every step, which makes leftSteer and RightSteer return early and
        // selects the accelerometer branch below.
        GameConstants.GameProperties.IS_TILT_MODE = true;

        tempAccelrateValue = accelrate;
        // A collision or a held brake suppresses acceleration for this step; setBrakeOrAccEffect
        // also reads tempAccelrateValue.
        if (GameConstants.IS_COLLIDED || isBrakePressed)
        {
            tempAccelrateValue = false;
        }
        // The speed branches are exclusive and tried in order: brake, boost up to MAX_SPEED +
        // BOOST_SPEED_FACTOR, boost snap to MAX_SPEED, plain acceleration by speedIncreament, then
        // coasting down by it. Braking is tested before the cut, so with MIN_SPEED 10, speed 12
        // and a step of 5, speed ends at 7.
        if (isBrakePressed && speed > MIN_SPEED)
        {
            speed = speed - speedDecreamentOnBreak;
        }
        else if (GameConstants.IS_BOOST_MOOD && !GameConstants.IS_COLLIDED && speed <= MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR)
        {
            speed += (speedIncreament) * GameConstants.BOOST_INCREAMENT_FACTOR;

            if (speed > MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR)
            {
                speed = MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR;
            }
        }
        else if (GameConstants.IS_BOOST_MOOD && (speed > MAX_SPEED)) //This condition is exceuted to take care if car speed become more than max speed
        {
            speed = MAX_SPEED;
        }
        else if (tempAccelrateValue && speed <= MAX_SPEED)
        {
            speed += speedIncreament;
            if (speed > MAX_SPEED)
            {
                speed = MAX_SPEED;
            }
        }
        else if (!tempAccelrateValue && speed > MIN_SPEED)
        {
            speed -= speedIncreament;
        }
        if (GameConstants.IS_GAME_OVER)
        {
            speed -= 2;
            if (speed <= 0)
            {
                speed = 0;
            }
        }
        // Publishes speed every step for other code to read.
        UserPrefs.rpmValue = speed;
        Vector3 v = this.transform.position;
        v.z += speed * Time.deltaTime;
        if (Time.timeScale > 0)
        {

            if (isAcceleration && GameConstants.GameProperties.IS_TILT_MODE)
            {
                // In tilt mode the device's sideways acceleration is the steering input, scaled by
                // steerFactor (1).
                x = Input.acceleration.x * steerFactor;
                BikerSteerFactor = Input.acceleration.x * 1;
            }
            if (!GameConstants.GameProperties.IS_TILT_MODE)
            {
                if (isLeftSteer)
                {

                    // Button steering moves x by LEFT_RIGHT_STEER_VALUE per step until it passes
                    // -0.3, and zeroes x once the vehicle is past x -4.
                    if (x > -0.3f)
                    {
                        x -= LEFT_RIGHT_STEER_VALUE;
                        BikerSteerFactor -= 0.05f;
                        if (BikerSteerFactor < -1f)
                        {
                            BikerSteerFactor = -1;
                        }
                        shouldSmoothlyLeftSteer = true;
                        shouldSmoothlyRightSteer = false;
                    }
                    if (this.transform.position.x < -4.0f)
                    {
                        x = 0;
                    }
                }
                else if (isRightSteer)
                {
                    if (x < 0.3f)
                    {
                        x += LEFT_RIGHT_STEER_VALUE;
                        BikerSteerFactor += 0.05f;
                        if (BikerSteerFactor > 1)
                        {
                            BikerSteerFactor = 1;
                        }

                        shouldSmoothlyRightSteer = true;
                        shouldSmoothlyLeftSteer = false;
                    }
                    if (this.transform.position.x > 4.0f)
                    {
                        x = 0;
                    }
                }
                else
                {
                    // After a release, x keeps moving by a smooth step copied from
                    // LEFT_RIGHT_STEER_VALUE and lowered by 0.01 each step; resetSmoothSteer
                    // clears the coast flags 0.01 s later. With no coast pending, x returns to 0.
                    if (shouldSmoothlyLeftSteer || shouldSmoothlyRightSteer)
                    {
                        if (!smoothSteerDone)
                        {
                            smoothSteerDone = true;
                            Invoke("resetSmoothSteer", 0.01f);
                            LEFT_RIGHT_STEER_VALUE_SMOOTH = LEFT_RIGHT_STEER_VALUE;
                        }
                        if (shouldSmoothlyLeftSteer)
                        {
                            LEFT_RIGHT_STEER_VALUE_SMOOTH -= 0.01f;
                            x = x - LEFT_RIGHT_STEER_VALUE_SMOOTH;
                        }
                        else if (shouldSmoothlyRightSteer)
                        {
                            LEFT_RIGHT_STEER_VALUE_SMOOTH -= 0.01f;
                            x = x + LEFT_RIGHT_STEER_VALUE_SMOOTH;
                        }
                    }
                    else
                    {
                        x = 0;
                    }

                    // The lean decays toward 0 by 0.03 per step.
                    if (BikerSteerFactor > 0)
                    {
                        BikerSteerFactor -= 0.03f;
                    }
                    else if (BikerSteerFactor < 0)
                    {
                        BikerSteerFactor += 0.03f;
                    }
                    else
                    {
                        BikerSteerFactor = 0;
                    }
                }
            } 

            // The sideways move is x / 1.5 per step, applied only if the result stays inside
            // ±maxXLimit and x is nonzero. Example: x 0.3 gives 0.2 per step; at v.x 3.5 the
            // target 3.7 is rejected and v.x stays 3.5, because the clamps below act only when v.x
            // is already outside the limit.
            float x1 = (v.x + x / 1.5f);
            if (x1 >= -maxXLimit && x1 <= maxXLimit && x!=0)
            {
                v.x = x1; 
            }
            else if (v.x < -maxXLimit)
            {
                v.x = -maxXLimit;
            }
            else if (v.x > maxXLimit)
            {
                v.x = maxXLimit;
            }

        }  

        transform.position = v;
    }

    /// <summary>
    /// Stores the acceleration request and plays the accelerate animation if the controller exists.
    /// </summary>
    public void Accelerate(bool isAccelerating)
    {
        accelrate = isAccelerating;
        if (animController)
        {
            animController.accelerate();
        }
    }

    /// <summary>
    /// Sets the brake flag, which controlVehicleAccelration reads to cut speed by
    /// speedDecreamentOnBreak and suppress acceleration.
    /// </summary>
    public void Brake(bool isBraking)
    {
        isBrakePressed = isBraking;
        if (animController)
        {
            animController.brake();
        }
    }

    /// <summary>
    /// Pitches the body while accelerating or braking. The test compares quaternion x components
    /// rather than angles, and Rotate takes Euler degrees, so each step turns by the current
    /// component minus 0.5 degrees, or plus 0.4 degrees when braking.
    /// </summary>
    void setBrakeOrAccEffect()
    {
        if (tempAccelrateValue)   //  if Car is acc
        {
            if (playerBody.transform.rotation.x > initialbodyRotation.x - 0.02f)
            {
                playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x - 0.5f, 0, 0));
            }
        }
        else if (isBrakePressed)  // If car is braking
        {
            if (playerBody.transform.rotation.x < initialbodyRotation.x + 0.02f)
            {
                playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x + 0.4f, 0, 0));
            }
        }
    }
    /// <summary>
    /// Eases the body's yaw back toward its starting rotation, using the same quaternion-component
    /// test with a ±0.01 dead zone.
    /// </summary>
    void resetAlongYAxis()
    {
        if (playerBody.transform.rotation.y < initialbodyRotation.y - 0.01f)
        {
            playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y + 0.8f, 0));
        }
        if (playerBody.transform.rotation.y > initialbodyRotation.y + 0.01f)
        {
            playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y - 0.8f, 0));
        }
    }
    /// <summary>
    /// Invoked 0.01 s after a release starts the coast-down; clearing smoothSteerDone lets the next
    /// release schedule another reset.
    /// </summary>
    void resetSmoothSteer()
    {
        smoothSteerDone = false; shouldSmoothlyRightSteer = false; shouldSmoothlyLeftSteer = false;
    }

    /// <summary>
    /// Passes the selected vehicle's wheel value to the BikerManager on the Player-tagged object;
    /// vehicleArray is indexed by the 1-based UserPrefs.currentVehicle.
    /// </summary>
    void setTruckWheels()
    {
        BikerManager bk = GameObject.FindGameObjectWithTag("Player").GetComponent<BikerManager>();
        bk.setBiker(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].currentWheel);
    }
    /// <summary>
    /// Applies the colour texture for the selected vehicle from the 1-based currentColor, and needs
    /// playerBodyMesh and vehicleManager set before it runs. Vehicles 2, 4 and 6 also retexture the
    /// Bike_Handle-tagged object; ids outside 1 to 7 change nothing.
    /// </summary>
    void setCarColor()
    {
        int coloIndex = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].currentColor - 1;
        LogManager.Log(UserPrefs.currentVehicle.ToString(), LogManager.LogType.GENERAL);
        switch (UserPrefs.currentVehicle)
        {
            case 1:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bike1[coloIndex];
                break;
            case 2:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Truck2[coloIndex];
                GameObject.FindGameObjectWithTag("Bike_Handle").renderer.material.mainTexture = vehicleManager.MountainBikeHandle[coloIndex];
                break;
            case 3:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Truck3[coloIndex];
                break;
            case 4:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Truck4[coloIndex];
                GameObject.FindGameObjectWithTag("Bike_Handle").renderer.material.mainTexture = vehicleManager.HeavyBikeHandle[coloIndex];
                break;
            case 5:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bus05[coloIndex];
                break;
            case 6:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bus06[coloIndex];
                GameObject.FindGameObjectWithTag("Bike_Handle").renderer.material.mainTexture = vehicleManager.DavisonBikeHandle[coloIndex];
                break;
            case 7:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bus07[coloIndex];
                break;
        }
    }
    /// <summary>
    /// Coroutine that clears isJump after the given number of seconds.
    /// </summary>
    IEnumerator TurnOnJumpFlag(float wait) 
    {
        yield return new WaitForSeconds(wait);
        isJump = false;
    }
}
