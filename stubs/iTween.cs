// Stand-in for the iTween animation library: MoveTo and ScaleBy, stepped each Update by a small
// component on the animated object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutCubic }

    Vector3 from, to;
    bool scale, pingPong, cubic;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>Moves to the given x, y and z (those left out stay) over time seconds.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 start = target.transform.position;
        Begin(target, args, false, new Vector3(Get(args, "x", start.x), Get(args, "y", start.y), Get(args, "z", start.z)));
    }

    /// <summary>Scales by x and y over time seconds; looptype pingpong goes back and forth.</summary>
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Vector3 s = target.transform.localScale;
        Begin(target, args, true, new Vector3(s.x * Get(args, "x", 1), s.y * Get(args, "y", 1), s.z * Get(args, "z", 1)));
    }

    static void Begin(GameObject target, Hashtable args, bool scale, Vector3 to)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.from = scale ? target.transform.localScale : target.transform.position;
        tween.to = to;
        tween.duration = Get(args, "time", 1);
        tween.pingPong = "pingpong".Equals(args["looptype"]?.ToString());
        tween.cubic = "easeInOutCubic".Equals(args["easetype"]?.ToString());
    }

    static float Get(Hashtable args, string key, float otherwise)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? elapsed / duration : 1;
        if (pingPong)
        {
            t %= 2;
            t = t > 1 ? 2 - t : t;
        }
        else if (t >= 1)
        {
            t = 1;
            Destroy(this);
        }
        if (cubic)
        {
            t = t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
        }
        Vector3 value = from + (to - from) * t;
        if (scale)
        {
            transform.localScale = value;
        }
        else
        {
            transform.position = value;
        }
    }
}
