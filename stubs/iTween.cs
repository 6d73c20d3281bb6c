// A small replacement for the iTween plug-in, written from the game's calls: MoveTo and ValueTo tweens that advance
// with the frames, as a component on the tweened object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInElastic, easeOutElastic, easeInOutElastic }

    Hashtable mArgs;
    bool mIsMove;
    Vector3 mFrom, mTo;
    float mTime, mElapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Moves the object to "position" (local when "islocal"), then calls "oncomplete" on "oncompletetarget".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool isLocal = args["islocal"] is bool local && local;
        Start(target, args, true, isLocal ? target.transform.localPosition : target.transform.position, (Vector3)args["position"]);
    }

    // Sends each frame's value between "from" and "to" (Vector2 or Vector3) to "onupdate" on "onupdatetarget".
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Start(target, args, false, ToVector3(args["from"]), ToVector3(args["to"]));
    }

    static Vector3 ToVector3(object value) => value is Vector2 v ? v : (Vector3)value;

    static void Start(GameObject target, Hashtable args, bool isMove, Vector3 from, Vector3 to)
    {
        foreach (iTween running in target.mComponents.OfType<iTween>().Where(t => t.mIsMove == isMove).ToList())
            Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.mArgs = args;
        tween.mIsMove = isMove;
        tween.mFrom = from;
        tween.mTo = to;
        // Only "time" is read for timing, and "delay", "looptype" and "oncompleteparams" have no
        // effect here, unlike iTween.
        tween.mTime = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        Vector3 value = mFrom + (mTo - mFrom) * Ease(mArgs, t);
        if (mIsMove)
        {
            if (mArgs["islocal"] is bool local && local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
        else if (mArgs["onupdatetarget"] is GameObject updateTarget)
            updateTarget.SendMessage((string)mArgs["onupdate"], mArgs["from"] is Vector2 ? (object)(Vector2)value : value);
        if (t < 1f)
            return;
        Destroy(this);
        // Without "oncompletetarget" nothing is called, unlike iTween, which sends oncomplete to
        // the tweened object by default.
        if (mArgs["oncompletetarget"] is GameObject completeTarget)
            completeTarget.SendMessage((string)mArgs["oncomplete"]);
    }

    static float Ease(Hashtable args, float t)
    {
        const float c4 = 2f * MathF.PI / 3f, c5 = 2f * MathF.PI / 4.5f;
        if (t <= 0f || t >= 1f)
            return t;
        // A missing easetype means linear here, while iTween defaults to easeOutExpo, and iTween's
        // other ease types are absent.
        switch (args["easetype"] is EaseType ease ? ease : EaseType.linear)
        {
            case EaseType.easeInElastic:
                return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((t * 10f - 10.75f) * c4);
            case EaseType.easeOutElastic:
                return MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * c4) + 1f;
            case EaseType.easeInOutElastic:
                return t < 0.5f
                    ? -(MathF.Pow(2f, 20f * t - 10f) * MathF.Sin((20f * t - 11.125f) * c5)) / 2f
                    : MathF.Pow(2f, -20f * t + 10f) * MathF.Sin((20f * t - 11.125f) * c5) / 2f + 1f;
            default:
                return t;
        }
    }
}
