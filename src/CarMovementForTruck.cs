/*
 * Controls a vehicle that drives forward along z and steers freely within ±maxXLimit, with upgrade
 * levels applied to speed, handling and braking at start. Start looks up the body objects and
 * VehicleManager by tag, applies the selected vehicle's upgrades and its colour and wheel
 * textures, and hides the skid marks. FixedUpdate runs the whole step: it sets speed from the
 * brake, boost, acceleration and game-over state and publishes it to UserPrefs.rpmValue. It then
 * turns tilt or button input into a sideways offset, leans the body to match, and shows or hides
 * the skid marks and their sound. Update and FixedUpdate both reset the root rotation, so only the
 * child body leans.
 */
using UnityEngine;

public class CarMovementForTruck : MonoBehaviour {

	/// <summary>
	/// tempAccelrateValue is the per-step acceleration decision: accelrate, unless a collision or
	/// the brake overrides it.
	/// </summary>
	public bool  tempAccelrateValue,accelrate,isBrakePressed;
	private float x;
	private float startY;
	public bool isCollidedWithTraffic;
    private VehicleAnimationController animController;
    public  bool isLeftSteer,isRightSteer;
    bool shouldSmoothlyRightSteer,shouldSmoothlyLeftSteer,smoothSteerDone;
    GameObject playerBody;
    Quaternion initialbodyRotation;
    GameObject playerBodyMesh;
    /// <summary>
    /// Skid-mark objects, toggled together with the skid sound; isSkirdMarkActive records whether
    /// they are shown.
    /// </summary>
    public GameObject leftSkidMark,rightSkidMark;
    bool isSkirdMarkActive;
    VehicleManager vehicleManager;
    public GameObject Flames;
	/// <summary>
	/// Order matters here. vehicleManager must be found before setCarColor and setTruckWheels,
	/// which read its texture arrays. The upgrade setters add to the current field values, so
	/// calling them again would apply the bonus twice.
	/// </summary>
	void Start () {

		startY = transform.position.y;
        animController = new VehicleAnimationController();
        playerBody = GameObject.FindGameObjectWithTag("vehicle_body");
        playerBodyMesh = GameObject.FindGameObjectWithTag("vehicle_body_mesh");
        initialbodyRotation = playerBody.transform.rotation;
        hideSkidMark();
        setVehicleSpeed();setVehicleHandling();setVehicleBrake();
        vehicleManager = GameObject.FindGameObjectWithTag("VehicleManager").GetComponent<VehicleManager>();
        setCarColor();
        setTruckWheels();

	}
   public int lane=3;
   private bool isAcceleration=true;
   /// <summary>
   /// These are public, so inspector values replace the defaults; the upgrade setters add to
   /// whatever values are in place at Start.
   /// </summary>
   public float MAX_SPEED=80,MIN_SPEED=10,LEFT_RIGHT_STEER_VALUE=0.008f,LEFT_RIGHT_STEER_VALUE_SMOOTH=0.005f;
   public float speed=10,steerFactor_accelerometer = 0.5f,speedIncreament=0.1f,speedDecreamentOnBreak=5f;
   /// <summary>
   /// Speed above which steering or braking shows skid marks; at or below it they are hidden.
   /// </summary>
   private float speedLimitForSkidMarks=30f;
   /// <summary>
   /// Half-width of the road for this vehicle: x is kept within ±8.
   /// </summary>
   private float maxXLimit = 8f;
    //Steer Control Button
    public void leftSteer(bool isDown)
    {
        // Tilt mode ignores the buttons. A press in one direction clears the other; a release
        // clears only its own flag.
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
    /// <summary>
    /// Sets speed to MIN_SPEED and records the collision, without touching any GameConstants flag.
    /// </summary>
    public void resetSpeed(bool isCollided)
    {
        speed = MIN_SPEED; isCollidedWithTraffic = isCollided;
    }

	/// <summary>
	/// Each frame pins the root to its starting height and to zero rotation.
	/// </summary>
	void Update()
	{


		transform.position = new Vector3 (transform.position.x, startY, transform.position.z);
		transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
	}
    /// <summary>
    /// Divisor on acceleration that grows with speed.
    /// </summary>
    private float rateOfAccelrationControler = 1f;
	void FixedUpdate()
    {
        // Below 30, acceleration is speedIncreament per step; from 30 to under 50 it is half that,
        // and from 50 up a third. At speed 40 with a step of 0.1 that gives 0.05 per step. Braking
        // and coasting are not divided.
        if( speed < 30)
        {
            rateOfAccelrationControler = 1;
        }
        else if (speed < 50)
        {
            rateOfAccelrationControler = 2;
        }
        else
        {
            rateOfAccelrationControler = 3;
        }
        if (!animController)
        {
            animController = new VehicleAnimationController();
        }
        // When IS_AUTO_ACCELRATION_MODE is off, accelrate keeps the value last passed to
        // Accelerate.
        if (GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE && Time.timeScale > 0f)
        {
            // back to orignal condition if timescale back to one
            accelrate = true;
        }                                         // Make flase when timescale is zero
        else if (GameConstants.GameProperties.IS_AUTO_ACCELRATION_MODE && Time.timeScale == 0)
        {
            accelrate = false;
        }

        tempAccelrateValue = accelrate;
        if (GameConstants.IS_COLLIDED || isBrakePressed)
        {
            tempAccelrateValue = false;
        }

        // The speed branches are exclusive and tried in order. Braking cuts speedDecreamentOnBreak
        // while speed is above MIN_SPEED, and starts skid marks if speed is still above 30 after
        // the cut.
        if (isBrakePressed && speed > MIN_SPEED)
        {
            speed = speed - speedDecreamentOnBreak;
            if (!isSkirdMarkActive && speed > speedLimitForSkidMarks)
            {
                showSkidMark();
            }
        }
        else if (GameConstants.IS_BOOST_MOOD && !GameConstants.IS_COLLIDED && speed <= MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR)
        {
            speed += (speedIncreament) * GameConstants.BOOST_INCREAMENT_FACTOR;

            if (speed > MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR)
            {
                speed = MAX_SPEED + GameConstants.BOOST_SPEED_FACTOR;
            }
        }
        else if ((!GameConstants.IS_BOOST_MOOD && (speed > MAX_SPEED))) //This condition is exceuted to take care if car speed become more than max speed after boost pass
        {
            speed = MAX_SPEED;
        }
        else if (tempAccelrateValue && speed <= MAX_SPEED)
        {
            speed += speedIncreament/rateOfAccelrationControler;
            if (speed > MAX_SPEED)
            {
                speed = MAX_SPEED;
            }
        }
        else if (!tempAccelrateValue && speed > MIN_SPEED)
        {
            speed -= speedIncreament;
        }
        // Game over slows the vehicle by 0.1 per step down to 0 without returning, so steering and
        // body lean keep running while it rolls to a stop.
        if (GameConstants.IS_GAME_OVER)
        {
            speed = speed - 0.1f;
            if (speed <= 0)
            {
                speed = 0;
            }
        }

        // Publishes speed every step for other code to read.
        UserPrefs.rpmValue = speed;
		Vector3 v = this.transform.position;
        v.z += (speed)*Time.deltaTime;
        ////// Side Control

        if (Time.timeScale > 0f)
        {
            if (isAcceleration && GameConstants.GameProperties.IS_TILT_MODE)
            {
                // Tilt input is scaled by steerFactor_accelerometer (0.5 before handling
                // upgrades). A tilt of 0.3 gives x 0.15, past the 0.1 threshold, so skid marks
                // appear when speed is above 30; a near-level tilt hides them unless the brake is
                // held.
                x = Input.acceleration.x * steerFactor_accelerometer;
                if (x > 0.1)
                {
                    if (!isSkirdMarkActive && speed > speedLimitForSkidMarks)
                    {
                        showSkidMark();
                    }
                }
                else if (x < -0.1)
                {
                    if (!isSkirdMarkActive && speed > speedLimitForSkidMarks)
                    {
                        showSkidMark();
                    }
                }
                else if (isSkirdMarkActive && !isBrakePressed)
                {
                    hideSkidMark();
                }
            }
            if(!GameConstants.GameProperties.IS_TILT_MODE)
            {
                if (isLeftSteer)
                {

                    // Button steering builds x up to ±0.3 by speed / 30, so at speed 60 each side
                    // adds 0.016 per step.
                    if (x > -0.3f)
                    {
                        x -= LEFT_RIGHT_STEER_VALUE * speed/30;
                        shouldSmoothlyLeftSteer = true;
                    }
                    if (this.transform.position.x < -7.9f)
                    {
                        x = 0;
                    }
                }
                else if (isRightSteer)
                {
                    if (x < 0.3f)
                    {
                        x += LEFT_RIGHT_STEER_VALUE * speed / 30;
                        shouldSmoothlyRightSteer = true;
                    }
                    if (this.transform.position.x > 7.9f)
                    {
                        x = 0;
                    }
                }
                else
                {
                    // Releasing both buttons drops x straight to 0, so there is no coast-down
                    // here.
                    x = 0;
                }

            }
            // An offset that would leave ±maxXLimit is rejected, and v.x keeps its value; the
            // branches below pull x back only when it is already outside. Example: at v.x 7.9 with
            // x 0.2, 8.1 is rejected and v.x stays 7.9.
            float x1 = (v.x + x);
            if (x1 >= -maxXLimit && x1 <= maxXLimit)
            {
                v.x = x1;

                ////////////////// Start Skid Marks
                if (!isSkirdMarkActive)
                {
                    // Held buttons above speed 30 start skid marks while the move is accepted.
                    if (isLeftSteer || isRightSteer)
                    {
                        if (speed > speedLimitForSkidMarks)
                        {
                            showSkidMark();
                        }
                    }
                }
                //////////////////   ENd Skide Marks

            }
            else if (v.x < -maxXLimit)
            {
                // Reaching an edge hides the skid marks unless the brake keeps them.
                if (isSkirdMarkActive && !isBrakePressed)
                {
                    hideSkidMark();
                }
                v.x = -maxXLimit;
            }
            else if (v.x > maxXLimit)
            {
                v.x = maxXLimit;
                if (isSkirdMarkActive && !isBrakePressed)
                {
                    hideSkidMark();
                }
            }

            // For pitch, accelerating or braking leans the body through setBrakeOrAccEffect.
            // Otherwise the quaternion x component is eased back to within ±0.008 of its start, by
            // that component plus or minus 0.2 degrees per step.
            if (isBrakePressed || tempAccelrateValue)
            {
                setBrakeOrAccEffect();       // When the car is acc or breaking
            }
            else //bik playerbody tilt mechanism fore weight
            {
                if (playerBody.transform.rotation.x < initialbodyRotation.x - 0.008f)
                {
                    playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x + 0.2f, playerBody.transform.rotation.y, playerBody.transform.rotation.z));
                }
                if (playerBody.transform.rotation.x > initialbodyRotation.x + 0.008f)
                {

                    playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x - 0.2f, playerBody.transform.rotation.y, playerBody.transform.rotation.z));
                }
            }

            // Roll needs x beyond ±0.08 and speed above 120. The speed test sits inside the right
            // branch but in the left branch's condition, so with x above 0.08 and speed at or
            // below 120 the right branch is still taken, and roll is neither added nor eased back.
            if (x > 0.08f && (x1 >= -maxXLimit && x1 <= maxXLimit)) //bike playebody tilt mechanisam fore  steer control
            {
                if (playerBody.transform.rotation.z > initialbodyRotation.z - 0.015f && speed > 120)
                {
                    playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y, playerBody.transform.rotation.z - 0.5f));
                }
            }
            else if (x < -0.08f && (x1 >= -maxXLimit && x1 <= maxXLimit) && speed > 120)
            {
                if (playerBody.transform.rotation.z < initialbodyRotation.z + 0.015f)
                {
                    playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y, playerBody.transform.rotation.z + 0.5f));
                }
            }
            else
            {
                // Eases roll back to within ±0.005 of the starting z component, by that component
                // plus or minus 0.8 degrees per step.
                if (playerBody.transform.rotation.z < initialbodyRotation.z - 0.005f)
                {
                    playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y, playerBody.transform.rotation.z + 0.8f));
                }
                if (playerBody.transform.rotation.z > initialbodyRotation.z + 0.005f)
                {
                    playerBody.transform.Rotate(new Vector3(0, playerBody.transform.rotation.y, playerBody.transform.rotation.z - 0.8f));
                }
            }


            // Yaws toward the steer direction by 0.2 degrees per step, up to 0.03 past the
            // starting quaternion y component. With x near 0 it turns back by 0.15 per step, with
            // no dead zone.
            if (x > 0.01f && (x1 >= -maxXLimit && x1 <= maxXLimit))
            {
                if (playerBody.transform.rotation.y < initialbodyRotation.y + 0.03f)
                {
                    playerBody.transform.Rotate(new Vector3(0, 0.2f, 0));
                }
            }
            else if (x < -0.01f && (x1 >= -maxXLimit && x1 <= maxXLimit))
            {
                if (playerBody.transform.rotation.y > initialbodyRotation.y - 0.03f)
                {
                    playerBody.transform.Rotate(new Vector3(0, -0.2f, 0));
                }
            }
            else
            {
                if (playerBody.transform.rotation.y > initialbodyRotation.y)
                {
                    playerBody.transform.Rotate(new Vector3(0, -0.15f, 0));
                }
                if (playerBody.transform.rotation.y < initialbodyRotation.y)
                {
                    playerBody.transform.Rotate(new Vector3(0, 0.15f, 0));
                }
            }
        }

        transform.position = v;
        // Resets the root rotation after moving; the lean lives only on playerBody.
        transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
        // Skid marks end once the buttons and brake are released in button mode, or when speed
        // falls to 30 or less.
        if (isSkirdMarkActive)
        {
            if ((!isLeftSteer && !isRightSteer && !isBrakePressed && !GameConstants.GameProperties.IS_TILT_MODE) || speed <= speedLimitForSkidMarks)
            {
                hideSkidMark();
            }
        }
	}

    /// <summary>
    /// Logs the press, stores the request and plays the accelerate animation if the controller
    /// exists.
    /// </summary>
    public void Accelerate(bool isAccelerating)
    {
        LogManager.Log("Accelerate pressed", LogManager.LogType.GENERAL);
        accelrate = isAccelerating;
        if (animController)
        {
            animController.accelerate();
        }
    }

    /// <summary>
    /// The brake flag drives the brake speed branch, the skid marks and the pitch.
    /// </summary>
    public void Brake(bool isBraking)
    {
        LogManager.Log("Brake pressed", LogManager.LogType.GENERAL);
        isBrakePressed = isBraking;
        if (animController)
        {
            animController.brake();
        }
    }

    /// <summary>
    /// Pitches the body by its current quaternion x component plus or minus 0.2 degrees per step,
    /// stopping near ±0.02 of the starting component.
    /// </summary>
    void setBrakeOrAccEffect()
    {
        if (tempAccelrateValue)   //  if Car is acc
        {
            if (playerBody.transform.rotation.x > initialbodyRotation.x - 0.02f)
            {
                playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x - 0.2f, 0, 0));
            }
        }
        else if (isBrakePressed)  // If car is braking
        {
            if (playerBody.transform.rotation.x < initialbodyRotation.x + 0.02f)
            {
                playerBody.transform.Rotate(new Vector3(playerBody.transform.rotation.x + 0.2f, 0, 0));
            }
        }
    }

    void resetSmoothSteer()
    {
        smoothSteerDone = false;shouldSmoothlyRightSteer = false;shouldSmoothlyLeftSteer = false;
    }
    /// <summary>
    /// Eases yaw back toward the starting rotation with a ±0.01 dead zone, by the current y
    /// component plus or minus 0.8 degrees per call.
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
    /// Shows both skid objects, sets the flag that callers check to avoid repeats, and starts the
    /// skid sound through the SoundManager singleton.
    /// </summary>
    public  void showSkidMark()
    {
        isSkirdMarkActive = true;
        leftSkidMark.SetActive(true);
        rightSkidMark.SetActive(true);
        SingeltonBase<SoundManager>.Instance.PlaySkidSound(true);
    }

    /// <summary>
    /// Reverse of showSkidMark; Start calls it so the marks and sound begin off.
    /// </summary>
    public  void hideSkidMark()
    {
        isSkirdMarkActive = false;
        leftSkidMark.SetActive(false);
        rightSkidMark.SetActive(false);
        SingeltonBase<SoundManager>.Instance.PlaySkidSound(false);
}
     /// <summary>
     /// The engine upgrade level of the selected vehicle (1-based currentVehicle) raises top speed
     /// and the acceleration step. With the defaults, level 3 gives MAX_SPEED 85 and
     /// speedIncreament 0.16; level 1 only adds 0.02 to the step, and any other level changes
     /// nothing.
     /// </summary>
     void setVehicleSpeed()
    {
        int vehicleGetReadyUpgradeSpeedIndex = VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].engineCurrentUpgradeLevel;
        switch(vehicleGetReadyUpgradeSpeedIndex)
        {
            case 1:
                MAX_SPEED = MAX_SPEED;MIN_SPEED = MIN_SPEED; speedIncreament += 0.02f;

                break;
            case 2:
                MAX_SPEED += 03; speedIncreament += 0.04f;

                break;
            case 3:
                MAX_SPEED += 05; speedIncreament += 0.06f;

                break;
            case 4:
                MAX_SPEED += 07; speedIncreament += 0.08f;
                break;
            default:
                break;
        }
        
    }
    /// <summary>
    /// The handling upgrade raises the button steer step and the tilt factor. With the defaults,
    /// level 4 gives 0.011 and 0.56; level 1 and unlisted levels keep them.
    /// </summary>
    void setVehicleHandling()
    {
        int vehicleGetReadyUpgradeHandlingIndex = VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].handlingCurrentUpgradeLevel;
        switch( vehicleGetReadyUpgradeHandlingIndex)
        {
            case 1:
                LEFT_RIGHT_STEER_VALUE = LEFT_RIGHT_STEER_VALUE; steerFactor_accelerometer = steerFactor_accelerometer;

                break;
            case 2:
                LEFT_RIGHT_STEER_VALUE += 0.001f; steerFactor_accelerometer += 0.02f;

                break;
            case 3:
                LEFT_RIGHT_STEER_VALUE += 0.002f; steerFactor_accelerometer += 0.04f;

                break;
            case 4:
                LEFT_RIGHT_STEER_VALUE += 0.003f; steerFactor_accelerometer += 0.06f;

                break;
        }

    }
    /// <summary>
    /// The brake upgrade raises the per-step brake cut; level 2 turns the default 5 into 5.2.
    /// </summary>
    void setVehicleBrake()
    {
        int vehicleGetReadyUpgradeBrakeIndex = VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].brakeCurrentUpgradeLevel;
        switch(vehicleGetReadyUpgradeBrakeIndex)
        {
            case 1:
                speedDecreamentOnBreak = speedDecreamentOnBreak; 
                break;
            case 2:
                speedDecreamentOnBreak += 0.2f;
                break;
            case 3:
                speedDecreamentOnBreak += 0.4f;
                break;
            case 4:
                speedDecreamentOnBreak += 0.6f;
                break;
        }
    }
    /// <summary>
    /// Applies one wheel texture to every Renderer under the Wheels-tagged object; currentWheel is
    /// 1-based.
    /// </summary>
    void setTruckWheels()
    {
        int selectedWheel = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].currentWheel - 1;
        Renderer[] trukWheels = GameObject.FindGameObjectWithTag("Wheels").GetComponentsInChildren<Renderer>();
        for (int i = 0; i < trukWheels.Length; i++)
        {
            trukWheels[i].material.mainTexture = vehicleManager.Wheels[selectedWheel];
        }
    }
    /// <summary>
    /// Picks the colour texture for the selected vehicle from the 1-based currentColor. Vehicle 2
    /// retextures the second material slot, and vehicle 5 the playerBody renderer rather than the
    /// mesh; ids outside 1 to 7 change nothing.
    /// </summary>
    void setCarColor()
    {
        int coloIndex = VehicleManager.vehicleArray[UserPrefs.currentVehicle-1].currentColor -1;
        LogManager.Log(UserPrefs.currentVehicle.ToString(),LogManager.LogType.GENERAL);
        switch (UserPrefs.currentVehicle)
        {
            case 1:
                playerBodyMesh.renderer.material.mainTexture =vehicleManager.Bike1[coloIndex];
                break;
            case 2:
                playerBodyMesh.renderer.materials[1].mainTexture = vehicleManager.Truck2[coloIndex];
                break;
            case 3:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Truck3[coloIndex];
                break;
            case 4:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Truck4[coloIndex];
                break;
            case 5:
                playerBody.renderer.material.mainTexture = vehicleManager.Bus05[coloIndex];
                break;
            case 6:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bus06[coloIndex];
                break;
            case 7:
                playerBodyMesh.renderer.material.mainTexture = vehicleManager.Bus07[coloIndex];
                break;

        }
    }

}
