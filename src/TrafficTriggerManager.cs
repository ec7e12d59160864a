/*
 * Passes front-trigger contacts to the parent TrafficSpeed. When this collider is named
 * "FrontCollider" and touches a TrafficVehicle or a "Front_Collider" object, the vehicle runs
 * Stop, unless a stop is already underway.
 */
using UnityEngine;

public class TrafficTriggerManager : MonoBehaviour {

    private TrafficSpeed trafficSpeed;
    int runTimeSpeed = 15;

    // Use this for initialization
    void Start()
    {
        trafficSpeed = gameObject.GetComponentInParent<TrafficSpeed>();

    }

    void OnTriggerStay(Collider other)
    {

        if (other.collider.tag == "TrafficVehicle" && name.Equals("FrontCollider") && !trafficSpeed.isTrafficStayTrigger)
        {
            trafficSpeed.Stop();
        }

        if (other.gameObject.name.Equals("Front_Collider") && name.Equals("FrontCollider") && !trafficSpeed.isTrafficStayTrigger) {

            trafficSpeed.Stop();
        }

    }

    void OnTriggerExit(Collider other)
    {
    }
}
