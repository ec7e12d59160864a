using UnityEngine;

/// <summary>
/// There is no analytics service here, so each design event is printed.
/// </summary>
public class GAManager : SingeltonBase<GAManager>
{
    public void LogDesignEvent(string eventName)
    {
        Debug.Log("Design event: " + eventName);
    }
}
