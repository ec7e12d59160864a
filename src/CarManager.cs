/*
 * Holds two GameObject references: an audio manager and a fire object.
 */
using UnityEngine;

public class CarManager : MonoBehaviour
{
	public GameObject audioManager;

    public GameObject fire;
}
