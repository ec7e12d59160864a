using UnityEngine;

public class ParkStatusLoading : MonoBehaviour
{
    UISlider parkingSlider;
    // Use this for initialization
    void Start()
    {
        // The slider is fetched only on the object with this name; elsewhere it stays null and
        // Update leaves it alone.
        if (gameObject.name == "ParkingStatusLoading")
        {
            parkingSlider = gameObject.GetComponent<UISlider>();
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Zero or negative progress leaves the slider unchanged.
        if (parkingSlider && UserPrefs.parkingLotLoadingValue > 0)
        {
            parkingSlider.sliderValue = UserPrefs.parkingLotLoadingValue;
        }
    }


}
