/*
 * Writes each message through Debug.Log whatever its LogType.
 */
using UnityEngine;

public class LogManager
{
    public enum LogType { GENERAL }

    public static void Log(string message, LogType type)
    {
        Debug.Log(message);
    }
}
