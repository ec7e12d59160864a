/*
 * An empty behaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class TrafficManagerNew : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
