/*
 * On the first collision, asks the GameManager singleton to play the vehicle crash sound and
 * switch to the camera rotation state. isLevelFinished then makes every later collision do
 * nothing.
 */
using UnityEngine;

public class TruckBodyControl : MonoBehaviour
{
    #region TRUCK BODY COLLIDED
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    bool isLevelFinished;
    void OnCollisionEnter(Collision collisionInfo)
    {
        if (!isLevelFinished)
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.VEHICLECRASHSOUND, GameManager.GameState.CAMERAROTATION);

            isLevelFinished = true;
        }
    }

    void OnTriggerEnter(Collider collisionInfo)
    {
    }

    #endregion
}
