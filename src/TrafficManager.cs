/*
 * Spawns traffic vehicles 170 units ahead of the player, held back by a minimum spawn interval and
 * a cap on live vehicles. Update recomputes both every frame from UserPrefs.rpmValue and
 * GameConstants.GameVariable.DISTANCE. One second after Start, setPlayerAndTraffic finds the
 * player, and startTraffic queues one delayed spawn per Traffic entry. Update turns on per-frame
 * spawning at distance 500 and repeats the queued burst at 500 and 1000. Past 5000 it randomly
 * opens two-second slow-down windows. TrafficSpeed shares the static fields: it reads the
 * direction, the lane counters and the slow-down flag, and keeps TOTAL_TRAFFIC_VEHICLE current.
 */
using UnityEngine;
using System.Collections;

public class TrafficManager : MonoBehaviour {
	
	public GameObject [] Traffic;
	public static bool isOneWayTraffic;
    /// <summary>
    /// Lane index of the last one-way spawn. TrafficSpeed draws again until it gets a different
    /// lane, and -1 matches no lane, so the first draw is accepted.
    /// </summary>
    public static int LAST_SPAWN_ID = -1;
    int newVehicleIterator;
    public static bool IS_SLOW_DOWN_LITTLE;
    /// <summary>
    /// addNewTrafficVehicle compares this against timeIntervalToSpawnCar and resets it to 0 once
    /// the interval has passed.
    /// </summary>
    float timeToLastSpawn = 0.6f;
    float timeIntervalToSpawnCar = 1f;
    GameObject [] spawnsQueue = new GameObject[99];
    int spawnQueueStart, spawnQueueEnd;
    public static int LAST_LANE;
    public static int LAST_LANE_RIGHT_WAY;
    public static int LAST_LANE_LEFT_WAY;
    public int TOTAL_TRAFFIC_ALLOWED_AT_SPEED = 4;
    /// <summary>
    /// Spawn stage: 0 until distance 500, 1 until 1000, then 2. Stage 0 blocks spawns from Update,
    /// and stage 2 unlocks the higher cap at rpm 60 and above.
    /// </summary>
    public int AllTrafficSpawned;
   
    GameObject player;
    public static int TOTAL_TRAFFIC_VEHICLE;
    int slowDownCount;
    int vehicleInceaseFactor;
   
	void Start () 
    {
        // Static fields outlive the scene's objects, so the counters are reset here. Right-way
        // lanes start at index 0 and left-way lanes at index 2.
        LAST_SPAWN_ID = -1;
        LAST_LANE = 0;
        LAST_LANE_RIGHT_WAY = 0;
        LAST_LANE_LEFT_WAY = 2; 
        // The method is invoked by its name string, so renaming setPlayerAndTraffic stops traffic
        // from starting without any compile error.
        Invoke("setPlayerAndTraffic",1f);
        IS_SLOW_DOWN_LITTLE = false;
	}

    void setPlayerAndTraffic()
    {
       
        player = GameObject.FindGameObjectWithTag("Player");
        startTraffic();
    }

    void startTraffic()
    {
       
        if (GameConstants.GamePathProperties.CURRENT_WAY == GameConstants.GamePathProperties.ONE_WAY)
        {
            isOneWayTraffic = true;

        }
        else
        {
            isOneWayTraffic = false;
        }
        
        
        float invokeTime = 0;
        for (int i = 0; i < Traffic.Length; i++)
        {
            // Each call queues Traffic.Length spawns spaced 2 seconds apart (0, 2, 4, ...), and
            // each one still has to pass the interval and cap checks.
            Invoke("instantiateVehicle", invokeTime);
            invokeTime += 2;
        }
        
    }


    void instantiateVehicle()
    {
        
        // Traffic[0]'s transform only carries a position, and spawnVehicleAt overwrites that
        // position before spawning.
        addNewTrafficVehicle(Traffic[0].transform);
    }
        
	void Update () 
    {

        timeToLastSpawn += Time.deltaTime;
       

        // At exactly 7500 or 10000, and below 2500, the factor keeps its previous value, which
        // starts at 0.
        if (GameConstants.GameVariable.DISTANCE > 2500f && GameConstants.GameVariable.DISTANCE < 7500f)
        {
            vehicleInceaseFactor = 2;
        }
        else if (GameConstants.GameVariable.DISTANCE > 7500f && GameConstants.GameVariable.DISTANCE < 10000f)
        {
            vehicleInceaseFactor = 4;
        }
        else if (GameConstants.GameVariable.DISTANCE > 10000f)
        {
            vehicleInceaseFactor = 5;
        }
        
        if (UserPrefs.rpmValue >= 60f)
        {
            timeIntervalToSpawnCar = 0.35f;
            
            // Before stage 2 the cap stays at whatever an earlier frame set. Example: distance
            // 8000, rpm 70 and stage 2 give a factor of 4 and a cap of 14.
            if (AllTrafficSpawned > 1)
            {                
                TOTAL_TRAFFIC_ALLOWED_AT_SPEED = 10 + vehicleInceaseFactor;
            }
        }
        else if (UserPrefs.rpmValue > 40f)
        {
            if (GameConstants.GameVariable.DISTANCE < GameConstants.MAX_DISTANCE_CHANGE_PROBALITY)
            {
                timeIntervalToSpawnCar = 0.5f;
            }
            else
            {
                timeIntervalToSpawnCar = 0.5f;
            }

            TOTAL_TRAFFIC_ALLOWED_AT_SPEED = 8 + vehicleInceaseFactor;
        }
        else 
        {
            timeIntervalToSpawnCar = 0.75f;
           
            TOTAL_TRAFFIC_ALLOWED_AT_SPEED = 5;
        }

        if (GameConstants.GameVariable.DISTANCE >= 500f && AllTrafficSpawned == 0)
        {
            AllTrafficSpawned = 1;
            startTraffic();
           
        }

        if (GameConstants.GameVariable.DISTANCE >= 1000f && AllTrafficSpawned == 1)
        {
            AllTrafficSpawned = 2;
            startTraffic();
            
        }

      
       
        if (TOTAL_TRAFFIC_VEHICLE <TOTAL_TRAFFIC_ALLOWED_AT_SPEED && AllTrafficSpawned > 0)
        {
            instantiateVehicle();
        }

       

        // Each hit raises the threshold by 300 (5000, 5300, 5600, ...). Random.Range(0,4) returns
        // 0 to 3, so each eligible frame has a 2 in 4 chance.
        if (GameConstants.GameVariable.DISTANCE > 5000 + slowDownCount * 300 && !IS_SLOW_DOWN_LITTLE)
        {
            
            if (Random.Range(0, 4) <= 1)
            {
                slowDownCount++;
                StartCoroutine(ResetSlowDownCount());
            }
        }
	}

    IEnumerator ResetSlowDownCount()
    {
        // TrafficSpeed reads this flag in FixedUpdate and ramps vehicle speed down toward 10 while
        // it is set.
        IS_SLOW_DOWN_LITTLE =true;
        yield return new WaitForSeconds(2);
        IS_SLOW_DOWN_LITTLE = false;
    }

    public void addNewTrafficVehicle (Transform atPosition)
    {   
       if (timeToLastSpawn > timeIntervalToSpawnCar)
       {
            spawnVehicleAt(atPosition);
            spawnQueueStart = 0;
            spawnQueueEnd = 0;
            // The timer resets even when spawnVehicleAt skipped the spawn because the cap was
            // reached.
            timeToLastSpawn = 0;
       }
    }
    
    void spawnVehicleAt(Transform atPosition)
    {
        if (TOTAL_TRAFFIC_VEHICLE <TOTAL_TRAFFIC_ALLOWED_AT_SPEED)
        {
            Vector3 newPosition = player.transform.position;
            newPosition.z += 170f;
            // Integer Random.Range(-7, 7) gives an x from -7 to 6.
            atPosition.position = new Vector3(Random.Range(-7, 7), 0, newPosition.z);

            // Random.Range(0, 7) yields 0 to 6, so Traffic needs at least seven entries.
            int vehicleIndex = Random.Range(0, 7);
            Traffic[vehicleIndex].Spawn(atPosition.position, atPosition.rotation);
        }
    }

    void checkSpawnQueue()
    {
        if (spawnQueueStart == spawnQueueEnd)
        {
            spawnQueueStart = 0;
            spawnQueueEnd = 0;
        }
        else
        {
            spawnVehicleAt(spawnsQueue[spawnQueueStart].transform);
            Destroy(spawnsQueue[spawnQueueStart]);
            spawnQueueStart++;
            timeToLastSpawn = 0;
        }
        
    }

}
