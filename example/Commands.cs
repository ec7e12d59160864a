/*
 * Reads one host line, splits it into words and dispatches on the first word to drive the engine,
 * tilt input, object messages, static fields and saved settings. Only run and show return text;
 * the other commands return null, so the caller prints nothing for them. Bad input surfaces as
 * exceptions: unknown commands and missing objects throw ArgumentException, and short or malformed
 * lines throw from indexing or parsing. Status and Show build the printed text, and Show passes
 * each component's values through Format.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host's commands, one a line: run the player loop, tilt the device, send a message or a
/// contact, set saved settings, and show an object.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Invariant culture makes "0.5" parse and print with a dot whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>Carries out one line and returns what it prints, or null.</summary>
    public static string Execute(string line)
    {
        // Text after the first '#' is dropped, and splitting on null separators splits on any
        // whitespace and drops empty entries, so "run 0.5   # wait" gives ["run", "0.5"].
        string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "run":
                // The argument count is not checked, so a missing word throws
                // IndexOutOfRangeException to the caller.
                Engine.Run(float.Parse(words[1], Invariant));
                return Status();
            case "tilt":
                // Only the x axis is set; y and z are zero.
                Input.acceleration = new Vector3(float.Parse(words[1], Invariant), 0, 0);
                return null;
            case "send":
                // Words from the fourth on are rejoined with single spaces and parsed as one
                // argument: "send Player Boost 1.5" passes the float 1.5, and three words send no
                // argument.
                Found(GameObject.Find(words[1]), words[1]).SendMessage(words[2], words.Length > 3 ? Parse(string.Join(" ", words.Skip(3))) : null);
                return null;
            case "contact":
                Contact(words[1], Found(GameObject.Find(words[2]), words[2]), Found(GameObject.Find(words[3]), words[3]));
                return null;
            case "set":
                Set(words[1], words[2]);
                return null;
            case "pref":
                PlayerPrefs.SetInt(words[1], int.Parse(words[2], Invariant));
                return null;
            case "show":
                return Show(Found(Engine.Find(words[1]), words[1]));
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>
    /// Any object whose truth test is false counts as missing and is reported with the path that
    /// was asked for.
    /// </summary>
    static GameObject Found(GameObject g, string path)
    {
        return g ? g : throw new ArgumentException("no object " + path);
    }

    /// <summary>The line printed after each run.</summary>
    public static string Status()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Truck speed is used when a CarMovementForTruck is present, else the CarMovement speed,
        // so the player needs one of the two.
        float speed = player.GetComponent<CarMovementForTruck>()?.speed ?? player.GetComponent<CarMovement>().speed;
        Vector3 p = player.transform.position;
        HudMenuLocalize hud = GameObject.FindGameObjectWithTag("Hud").GetComponent<HudMenuLocalize>();
        // Floats print with two decimals and the score with none, so a score of 123.6 prints as
        // "124".
        return string.Format(Invariant, "t={0:F2} state={1} x={2:F2} z={3:F2} speed={4:F2} traffic={5} kms={6} score={7:F0}",
            Time.time, SingeltonBase<GameManager>.Instance.currentState, p.x, p.z, speed,
            TrafficManager.TOTAL_TRAFFIC_VEHICLE, hud.LbKms.text, GameConstants.GameVariable.SCORE);
    }

    /// <summary>
    /// Tried in order bool, int, float, then text: "1" becomes int 1, "1.0" becomes float 1, "true"
    /// becomes bool, and "abc" stays a string.
    /// </summary>
    static object Parse(string text)
    {
        if (bool.TryParse(text, out bool b))
        {
            return b;
        }
        if (int.TryParse(text, NumberStyles.Integer, Invariant, out int i))
        {
            return i;
        }
        if (float.TryParse(text, NumberStyles.Float, Invariant, out float f))
        {
            return f;
        }
        return text;
    }

    /// <summary>Delivers a contact as the engine would: a trigger gets the other collider, a collision its details.</summary>
    public static void Contact(string message, GameObject target, GameObject other)
    {
        Collider otherCollider = other.GetComponentInChildren<Collider>();
        object contact = otherCollider;
        // Names other than OnCollision* get the bare collider, as OnTriggerEnter expects;
        // collision messages get a Collision with a single contact point.
        if (message.StartsWith("OnCollision"))
        {
            ContactPoint point = new ContactPoint { thisCollider = target.GetComponentInChildren<Collider>(), otherCollider = otherCollider };
            contact = new Collision { collider = otherCollider, gameObject = other, contacts = new[] { point } };
        }
        target.SendMessage(message, contact);
    }

    /// <summary>Sets a static field named Type.Field, e.g. GameConstants+GamePathProperties.CURRENT_WAY.</summary>
    static void Set(string path, string value)
    {
        // The last dot splits type from field, so nested types need '+'. A path with no dot, or a
        // type no loaded assembly has, throws.
        int dot = path.LastIndexOf('.');
        Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(path.Substring(0, dot))).First(t => t != null);
        FieldInfo field = type.GetField(path.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        // Enums parse by name; other values go through Convert.ChangeType, so "1" becomes int 1
        // for an int field.
        field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, Invariant));
    }

    static string Show(GameObject g)
    {
        var text = new StringBuilder();
        text.Append(g.name + " active=" + g.activeInHierarchy + " position=" + g.transform.position + " rotation=" + g.transform.rotation + " scale=" + g.transform.localScale);
        // Transform is skipped because the header line already shows position, rotation and scale.
        foreach (Component c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Type t = c.GetType();
            // Fields include inherited public ones, but properties are limited to the component's
            // own and skip indexers, since GetValue would need index arguments.
            var values = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Format(f.GetValue(c)))
                .Concat(t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(p => p.GetIndexParameters().Length == 0).Select(p => p.Name + "=" + Format(p.GetValue(c))));
            text.Append("\n  " + t.Name + ": " + string.Join(" ", values));
        }
        return text.ToString();
    }

    /// <summary>
    /// The case order matters: null and destroyed objects are caught before any typed case, and the
    /// general Object case comes after the more specific Unity types.
    /// </summary>
    static string Format(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case Object o when !o:
                return "null";
            case float f:
                return f.ToString("F2", Invariant);
            case string s:
                return "\"" + s + "\"";
            case GameObject g:
                return g.name + (g.activeSelf ? "(on)" : "(off)");
            case UILabel label:
                return "\"" + label.text + "\"";
            case Material m:
                // A material prints as its main texture, so an unset texture prints "null".
                return Format(m.mainTexture);
            case Array a:
                return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
            case Object o:
                return o.name;
            default:
                // Remaining values such as ints, bools and enums use their invariant text, for
                // example 3 prints as "3".
                return Convert.ToString(value, Invariant);
        }
    }
}
