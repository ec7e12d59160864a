using UnityEngine;

public class ReadyToGO : MonoBehaviour
{
    /// <summary>
    /// Resumes play after a revive.
    /// </summary>
    public void readyToGo()
    {
        Time.timeScale = 1f;
    }
}
