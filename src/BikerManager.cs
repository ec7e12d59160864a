using UnityEngine;

public class BikerManager : MonoBehaviour
{
    /// <summary>
    /// Shows child number biker (1-based) and hides the others.
    /// </summary>
    public void setBiker(int biker)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == biker - 1);
        }
    }
}
