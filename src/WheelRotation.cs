/*
 * Spins a wheel about its local x axis on each physics step, at a rate tied to the parent
 * vehicle's speed.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {
	TrafficSpeed trafficSpeed;
	CarMovement carMovement;
	float rotationSpeed = 20f;
    public bool IsTrafficWhhicle= true;
	// Use this for initialization
	void Start () {
		trafficSpeed  = gameObject.GetComponentInParent<TrafficSpeed>();
		carMovement = gameObject.GetComponentInParent<CarMovement>();
	}
	
	/// <summary>
	/// Degrees per step: traffic wheels turn at twice TrafficSpeed.speed and player wheels at
	/// CarMovement.speed. Either falls back to a fixed 40 when its component isn't found.
	/// </summary>
	void FixedUpdate () {

		if (IsTrafficWhhicle) {
			if (trafficSpeed) {
				transform.Rotate (trafficSpeed.speed * 2f, 0, 0);
			}
            else
            {
                transform.Rotate(rotationSpeed * 2f, 0, 0);
            }

		} else {
			if (carMovement) {
                transform.Rotate(carMovement.speed * 1f, 0, 0);
			}else
            {
                transform.Rotate(rotationSpeed * 2f, 0, 0);
            }
		}
	}
}
