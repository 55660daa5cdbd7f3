// Stand-in for the iTween tween library: each tween is a component on the tweened object that the frame loop advances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Static calls start tweens described by a Hashtable of arguments (see Hash). Each tween is an
/// iTween component added to the tweened GameObject; its Update advances it with Time.deltaTime,
/// and the onupdate / oncomplete callbacks are sent by name with SendMessage to the
/// "...target" object (the tweened GameObject when none is given). Argument keys are read
/// without regard to case. Time defaults to 1 second and the ease to easeOutExpo; "speed"
/// replaces "time" with distance / speed. A new tween replaces a running one of the same kind
/// on the same object, except value tweens, which run side by side.
/// </summary>
public class iTween : MonoBehaviour
{
    #region Types
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInQuart,
        easeInSine,
        easeOutSine,
        easeOutExpo,
        easeOutElastic,
        linear
    }

    private enum eTweenType
    {
        MOVE_TO,
        MOVE_BY,
        SCALE_TO,
        ROTATE_TO,
        ROTATE_BY,
        FADE_TO,
        SHAKE_POSITION,
        VALUE_TO
    }
    #endregion

    #region Constants
    private const float DEFAULT_TIME = 1.0f;
    private const EaseType DEFAULT_EASE_TYPE = EaseType.easeOutExpo;
    #endregion

    // Every tween alive, for StopByName.
    private static readonly List<iTween> s_Tweens = new List<iTween>();

    #region Tween state
    private eTweenType m_Type;
    private Hashtable m_Args;
    private string m_Name;
    private EaseType m_EaseType;
    private float m_Duration;
    private float m_Elapsed;
    private bool m_IsStopped;
    private bool m_IsLocal;
    private bool m_IsWorldSpace;

    // Start and end of the tweened value (position, scale, euler angles, amount, or x of a float).
    private Vector3 m_From;
    private Vector3 m_To;
    // Part of a "by" tween already applied, so each frame adds only the difference.
    private Vector3 m_Applied;
    private bool m_IsFloatValue;

    // Path points for a MoveTo along "path", with the distance along the path at each point.
    private Vector3[] m_Path;
    private float[] m_PathDistances;

    // Fade targets with their start alphas.
    private Material[] m_FadeMaterials;
    private float[] m_FadeMaterialAlphas;
    private AlriLix[] m_FadeSprites;
    private float[] m_FadeSpriteAlphas;
    #endregion

    #region Public static API
    /// <summary>
    /// Builds an argument table from name/value pairs.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash requires an even number of arguments.");
        }
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashTable[args[i]] = args[i + 1];
        }
        return hashTable;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.MOVE_TO);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.MOVE_BY);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.SCALE_TO);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Hash("scale", scale, "time", time), eTweenType.SCALE_TO);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.ROTATE_TO);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.ROTATE_BY);
    }

    /// <summary>
    /// Fades the alpha of the renderers' material colours, and of the AlriLix sprites, of the
    /// object and its children.
    /// </summary>
    public static void FadeTo(GameObject target, float alpha, float time)
    {
        Launch(target, Hash("alpha", alpha, "time", time), eTweenType.FADE_TO);
    }

    /// <summary>
    /// Shakes the position randomly by up to the amount on each axis, shrinking to nothing over
    /// the time, and puts the object back where it started.
    /// </summary>
    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), eTweenType.SHAKE_POSITION);
    }

    /// <summary>
    /// Tweens a value from "from" to "to" (floats or Vector3s) and sends each step to "onupdate".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, eTweenType.VALUE_TO);
    }

    /// <summary>
    /// Moves a step toward "position" at once, for calls made every frame: the remaining distance
    /// shrinks by deltaTime / time each call. No component is added and the ease is not used.
    /// </summary>
    public static void MoveUpdate(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            Debug.LogError("iTween: MoveUpdate needs a target.");
            return;
        }

        args = CleanArgs(args);
        bool isLocal = ReadBool(args, "islocal", false);
        Transform targetTransform = target.transform;
        Vector3 current = isLocal ? targetTransform.localPosition : targetTransform.position;
        Vector3 goal = ReadVector(args, "position", current);
        float time = ReadFloat(args, "time", DEFAULT_TIME);
        float fraction = (time > 0.0f) ? Mathf.Clamp01(Time.deltaTime / time) : 1.0f;
        Vector3 next = current + (goal - current) * fraction;

        if (isLocal)
        {
            targetTransform.localPosition = next;
        }
        else
        {
            targetTransform.position = next;
        }
    }

    /// <summary>
    /// Stops every tween on the object (not on its children) without completing them.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            if (tween != null && !tween.m_IsStopped && tween.gameObject == target)
            {
                tween.Dispose();
            }
        }
    }

    /// <summary>
    /// Stops every tween with this "name", on any object.
    /// </summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in s_Tweens.ToArray())
        {
            if (tween != null && !tween.m_IsStopped && tween.m_Name == name)
            {
                tween.Dispose();
            }
        }
    }

    /// <summary>
    /// Number of tweens running on the object.
    /// </summary>
    public static int Count(GameObject target)
    {
        int count = 0;
        foreach (iTween tween in s_Tweens)
        {
            if (tween != null && !tween.m_IsStopped && tween.gameObject == target)
            {
                count++;
            }
        }
        return count;
    }
    #endregion

    #region Launch
    private static void Launch(GameObject target, Hashtable args, eTweenType type)
    {
        if (target == null)
        {
            Debug.LogError("iTween: " + type + " needs a target.");
            return;
        }

        args = CleanArgs(args);
        if (type == eTweenType.VALUE_TO && (!args.Contains("from") || !args.Contains("to")))
        {
            Debug.LogError("iTween: ValueTo needs \"from\" and \"to\".");
            return;
        }

        // The newest tween of a kind wins over a running one of the same kind on the object.
        if (type != eTweenType.VALUE_TO)
        {
            foreach (iTween running in s_Tweens.ToArray())
            {
                if (running != null && !running.m_IsStopped && running.m_Type == type && running.gameObject == target)
                {
                    running.Dispose();
                }
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.m_Type = type;
        tween.m_Args = args;
        tween.m_Name = args.Contains("name") ? args["name"] as string : null;
        tween.m_EaseType = ReadEaseType(args);
        tween.m_IsLocal = ReadBool(args, "islocal", false);
        tween.m_IsWorldSpace = ReadIsWorldSpace(args);
        s_Tweens.Add(tween);
        tween.Begin();
    }

    /// <summary>
    /// Copies the arguments with lower-case keys.
    /// </summary>
    private static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable cleaned = new Hashtable();
        if (args != null)
        {
            foreach (DictionaryEntry entry in args)
            {
                string key = entry.Key as string;
                cleaned[(key != null) ? key.ToLowerInvariant() : entry.Key] = entry.Value;
            }
        }
        return cleaned;
    }
    #endregion

    #region Frame loop
    private void Update()
    {
        if (m_IsStopped)
        {
            return;
        }

        Advance(Time.deltaTime);
    }

    private void OnDestroy()
    {
        m_IsStopped = true;
        s_Tweens.Remove(this);
    }

    /// <summary>
    /// Reads the start values and the end values, then works out the duration.
    /// </summary>
    private void Begin()
    {
        m_Elapsed = 0.0f;
        Transform target = transform;
        float distance = -1.0f;

        switch (m_Type)
        {
            case eTweenType.MOVE_TO:
                m_From = m_IsLocal ? target.localPosition : target.position;
                if (m_Args.Contains("path"))
                {
                    BuildPath(m_Args["path"] as Vector3[]);
                    distance = m_PathDistances[m_PathDistances.Length - 1];
                }
                else
                {
                    m_To = ReadVector(m_Args, "position", m_From);
                    distance = Vector3.Distance(m_From, m_To);
                }
                break;

            case eTweenType.MOVE_BY:
                m_From = Vector3.zero;
                m_To = ReadVector(m_Args, "amount", Vector3.zero);
                m_Applied = Vector3.zero;
                distance = m_To.magnitude;
                break;

            case eTweenType.SCALE_TO:
                m_From = target.localScale;
                m_To = ReadVector(m_Args, "scale", m_From);
                distance = Vector3.Distance(m_From, m_To);
                break;

            case eTweenType.ROTATE_TO:
                m_From = m_IsLocal ? target.localEulerAngles : target.eulerAngles;
                Vector3 rotation = ReadVector(m_Args, "rotation", m_From);
                // Each axis turns the short way round.
                m_To = new Vector3(m_From.x + DeltaAngle(m_From.x, rotation.x),
                                   m_From.y + DeltaAngle(m_From.y, rotation.y),
                                   m_From.z + DeltaAngle(m_From.z, rotation.z));
                distance = Vector3.Distance(m_From, m_To);
                break;

            case eTweenType.ROTATE_BY:
                // The amount is in whole turns.
                m_From = Vector3.zero;
                m_To = ReadVector(m_Args, "amount", Vector3.zero) * 360.0f;
                m_Applied = Vector3.zero;
                distance = m_To.magnitude;
                break;

            case eTweenType.FADE_TO:
                m_From = Vector3.zero;
                m_To = new Vector3(ReadFloat(m_Args, "alpha", 0.0f), 0.0f, 0.0f);
                CollectFadeTargets();
                break;

            case eTweenType.SHAKE_POSITION:
                m_From = m_IsLocal ? target.localPosition : target.position;
                m_To = ReadVector(m_Args, "amount", Vector3.zero);
                break;

            case eTweenType.VALUE_TO:
                object from = m_Args["from"];
                object to = m_Args["to"];
                if (from is Vector3 && to is Vector3)
                {
                    m_IsFloatValue = false;
                    m_From = (Vector3)from;
                    m_To = (Vector3)to;
                }
                else
                {
                    m_IsFloatValue = true;
                    m_From = new Vector3(ToFloat(from), 0.0f, 0.0f);
                    m_To = new Vector3(ToFloat(to), 0.0f, 0.0f);
                }
                distance = Vector3.Distance(m_From, m_To);
                break;
        }

        m_Duration = ReadFloat(m_Args, "time", DEFAULT_TIME);
        float speed = ReadFloat(m_Args, "speed", 0.0f);
        if (speed > 0.0f && distance >= 0.0f)
        {
            m_Duration = distance / speed;
        }
    }

    private void Advance(float deltaTime)
    {
        m_Elapsed += deltaTime;
        float percentage = (m_Duration > 0.0f) ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1.0f;
        bool isComplete = percentage >= 1.0f;

        object value = Apply(percentage, isComplete);
        SendCallback("onupdate", value, m_Type == eTweenType.VALUE_TO);
        if (m_IsStopped)
        {
            // The update callback stopped this tween.
            return;
        }

        if (isComplete)
        {
            m_IsStopped = true;
            s_Tweens.Remove(this);
            SendCallback("oncomplete", null, false);
            Destroy(this);
        }
    }

    /// <summary>
    /// Sets the tweened value for this point of the tween and returns it (for ValueTo).
    /// </summary>
    private object Apply(float percentage, bool isComplete)
    {
        Transform target = transform;
        float eased = isComplete ? 1.0f : Ease(m_EaseType, percentage);
        Vector3 current = m_From + (m_To - m_From) * eased;

        switch (m_Type)
        {
            case eTweenType.MOVE_TO:
                if (m_Path != null)
                {
                    current = PathPoint(Mathf.Clamp01(eased));
                }
                SetPosition(target, current, m_IsLocal);
                break;

            case eTweenType.MOVE_BY:
                Vector3 moveStep = current - m_Applied;
                m_Applied = current;
                target.position = target.position + (m_IsWorldSpace ? moveStep : target.rotation * moveStep);
                break;

            case eTweenType.SCALE_TO:
                target.localScale = current;
                break;

            case eTweenType.ROTATE_TO:
                if (m_IsLocal)
                {
                    target.localEulerAngles = current;
                }
                else
                {
                    target.eulerAngles = current;
                }
                break;

            case eTweenType.ROTATE_BY:
                Vector3 turnStep = current - m_Applied;
                m_Applied = current;
                if (m_IsWorldSpace)
                {
                    target.eulerAngles = target.eulerAngles + turnStep;
                }
                else
                {
                    target.localEulerAngles = target.localEulerAngles + turnStep;
                }
                break;

            case eTweenType.FADE_TO:
                ApplyFade(eased);
                break;

            case eTweenType.SHAKE_POSITION:
                Vector3 shaken = m_From;
                if (!isComplete)
                {
                    float strength = 1.0f - percentage;
                    shaken.x += UnityEngine.Random.Range(-m_To.x, m_To.x) * strength;
                    shaken.y += UnityEngine.Random.Range(-m_To.y, m_To.y) * strength;
                    shaken.z += UnityEngine.Random.Range(-m_To.z, m_To.z) * strength;
                }
                SetPosition(target, shaken, m_IsLocal);
                break;

            case eTweenType.VALUE_TO:
                if (m_IsFloatValue)
                {
                    return current.x;
                }
                return current;
        }

        return null;
    }

    /// <summary>
    /// Ends the tween without its completion callback. A shake puts the object back first.
    /// </summary>
    private void Dispose()
    {
        if (m_IsStopped)
        {
            return;
        }

        if (m_Type == eTweenType.SHAKE_POSITION)
        {
            SetPosition(transform, m_From, m_IsLocal);
        }

        m_IsStopped = true;
        s_Tweens.Remove(this);
        Destroy(this);
    }
    #endregion

    #region Callbacks
    /// <summary>
    /// Sends the callback named by the key to its target, with the tweened value for ValueTo's
    /// update, or else with the "...params" value when there is one. A target without the method
    /// is passed over silently.
    /// </summary>
    private void SendCallback(string key, object value, bool sendValue)
    {
        string methodName = m_Args[key] as string;
        if (string.IsNullOrEmpty(methodName))
        {
            return;
        }

        GameObject target = gameObject;
        object targetArg = m_Args[key + "target"];
        if (targetArg is GameObject)
        {
            target = (GameObject)targetArg;
        }
        else if (targetArg is Component)
        {
            target = ((Component)targetArg).gameObject;
        }

        if (target == null)
        {
            return;
        }

        if (sendValue)
        {
            target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        else if (m_Args.Contains(key + "params"))
        {
            target.SendMessage(methodName, m_Args[key + "params"], SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    #region Path
    /// <summary>
    /// Keeps the path points, starting from the current position when the path starts elsewhere,
    /// with the distance along the straight segments.
    /// </summary>
    private void BuildPath(Vector3[] points)
    {
        List<Vector3> path = new List<Vector3>();
        if (points == null || points.Length == 0 || points[0] != m_From)
        {
            path.Add(m_From);
        }
        if (points != null)
        {
            path.AddRange(points);
        }

        m_Path = path.ToArray();
        m_PathDistances = new float[m_Path.Length];
        for (int i = 1; i < m_Path.Length; i++)
        {
            m_PathDistances[i] = m_PathDistances[i - 1] + Vector3.Distance(m_Path[i - 1], m_Path[i]);
        }
    }

    /// <summary>
    /// Point at this fraction of the path's length on a Catmull-Rom curve through the points.
    /// </summary>
    private Vector3 PathPoint(float fraction)
    {
        int last = m_Path.Length - 1;
        float total = m_PathDistances[last];
        if (last == 0 || total <= 0.0f)
        {
            return m_Path[last];
        }

        float distance = fraction * total;
        int segment = 0;
        while (segment < last - 1 && distance > m_PathDistances[segment + 1])
        {
            segment++;
        }

        float segmentLength = m_PathDistances[segment + 1] - m_PathDistances[segment];
        float t = (segmentLength > 0.0f) ? Mathf.Clamp01((distance - m_PathDistances[segment]) / segmentLength) : 1.0f;

        Vector3 p1 = m_Path[segment];
        Vector3 p2 = m_Path[segment + 1];
        // Past the ends, the control points mirror the neighbouring point.
        Vector3 p0 = (segment > 0) ? m_Path[segment - 1] : p1 + (p1 - p2);
        Vector3 p3 = (segment + 2 <= last) ? m_Path[segment + 2] : p2 + (p2 - p1);

        float t2 = t * t;
        float t3 = t2 * t;
        return 0.5f * ((2.0f * p1)
                       + (p2 - p0) * t
                       + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2
                       + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
    }
    #endregion

    #region Fade
    private void CollectFadeTargets()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        List<Material> materials = new List<Material>();
        List<float> materialAlphas = new List<float>();
        foreach (Renderer renderer in renderers)
        {
            Material material = renderer.material;
            if (material != null)
            {
                materials.Add(material);
                materialAlphas.Add(material.color.a);
            }
        }
        m_FadeMaterials = materials.ToArray();
        m_FadeMaterialAlphas = materialAlphas.ToArray();

        m_FadeSprites = GetComponentsInChildren<AlriLix>();
        m_FadeSpriteAlphas = new float[m_FadeSprites.Length];
        for (int i = 0; i < m_FadeSprites.Length; i++)
        {
            m_FadeSpriteAlphas[i] = m_FadeSprites[i].Alpha;
        }
    }

    private void ApplyFade(float eased)
    {
        float targetAlpha = m_To.x;
        for (int i = 0; i < m_FadeMaterials.Length; i++)
        {
            if (m_FadeMaterials[i] != null)
            {
                Color color = m_FadeMaterials[i].color;
                color.a = m_FadeMaterialAlphas[i] + (targetAlpha - m_FadeMaterialAlphas[i]) * eased;
                m_FadeMaterials[i].color = color;
            }
        }
        for (int i = 0; i < m_FadeSprites.Length; i++)
        {
            if (m_FadeSprites[i] != null)
            {
                m_FadeSprites[i].Alpha = m_FadeSpriteAlphas[i] + (targetAlpha - m_FadeSpriteAlphas[i]) * eased;
            }
        }
    }
    #endregion

    #region Easing
    /// <summary>
    /// Eased fraction (0 at the start, 1 at the end) for a fraction of the time.
    /// </summary>
    private static float Ease(EaseType easeType, float t)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2.0f - t);
            case EaseType.easeInOutQuad:
                return (t < 0.5f) ? 2.0f * t * t : 1.0f - 2.0f * (1.0f - t) * (1.0f - t);
            case EaseType.easeInQuart:
                return t * t * t * t;
            case EaseType.easeInSine:
                return 1.0f - MathF.Cos(t * MathF.PI * 0.5f);
            case EaseType.easeOutSine:
                return MathF.Sin(t * MathF.PI * 0.5f);
            case EaseType.easeOutExpo:
                return (t >= 1.0f) ? 1.0f : 1.0f - MathF.Pow(2.0f, -10.0f * t);
            case EaseType.easeOutElastic:
                if (t <= 0.0f || t >= 1.0f)
                {
                    return t;
                }
                // Overshoots and settles with a period of 0.3 of the time.
                return MathF.Pow(2.0f, -10.0f * t) * MathF.Sin((t - 0.075f) * (2.0f * MathF.PI) / 0.3f) + 1.0f;
            default:
                return t;
        }
    }
    #endregion

    #region Argument helpers
    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    private static float ReadFloat(Hashtable args, string key, float defaultValue)
    {
        return (args.Contains(key) && args[key] != null) ? ToFloat(args[key]) : defaultValue;
    }

    private static bool ReadBool(Hashtable args, string key, bool defaultValue)
    {
        return (args.Contains(key) && args[key] != null) ? Convert.ToBoolean(args[key], CultureInfo.InvariantCulture) : defaultValue;
    }

    /// <summary>
    /// The Vector3 under the key (or the base value), with "y" replacing that axis.
    /// </summary>
    private static Vector3 ReadVector(Hashtable args, string key, Vector3 baseValue)
    {
        Vector3 vector = baseValue;
        if (args[key] is Vector3)
        {
            vector = (Vector3)args[key];
        }
        vector.y = ReadFloat(args, "y", vector.y);
        return vector;
    }

    private static EaseType ReadEaseType(Hashtable args)
    {
        object easeType = args["easetype"];
        if (easeType is EaseType)
        {
            return (EaseType)easeType;
        }
        if (easeType is string)
        {
            EaseType parsed;
            if (Enum.TryParse((string)easeType, true, out parsed))
            {
                return parsed;
            }
            Debug.LogWarning("iTween: unknown easetype " + easeType + "; the default is used.");
        }
        return DEFAULT_EASE_TYPE;
    }

    /// <summary>
    /// "space" is "world" or "self"; self is the default.
    /// </summary>
    private static bool ReadIsWorldSpace(Hashtable args)
    {
        object space = args["space"];
        return space != null && string.Equals(space.ToString(), "world", StringComparison.OrdinalIgnoreCase);
    }

    private static void SetPosition(Transform target, Vector3 position, bool isLocal)
    {
        if (isLocal)
        {
            target.localPosition = position;
        }
        else
        {
            target.position = position;
        }
    }

    /// <summary>
    /// Shortest signed difference between two angles in degrees.
    /// </summary>
    private static float DeltaAngle(float current, float target)
    {
        float delta = (target - current) % 360.0f;
        if (delta > 180.0f)
        {
            delta -= 360.0f;
        }
        else if (delta < -180.0f)
        {
            delta += 360.0f;
        }
        return delta;
    }
    #endregion
}
