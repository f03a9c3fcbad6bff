// Stand-in for the iTween tween library: each tween jumps to its end at once.
using System.Collections;
using UnityEngine;

public static class iTween
{
    /// <summary>
    /// Sets the target's rotation to the given Euler angles at once.
    /// </summary>
    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        target.transform.rotation = Quaternion.Euler(rotation);
    }

    /// <summary>
    /// Sends the "onupdate" message with the "to" value, then the "oncomplete" message (with
    /// "oncompleteparams" if given), to the target at once.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        string onUpdate = args["onupdate"] as string;
        if (onUpdate != null)
            target.SendMessage(onUpdate, args["to"], SendMessageOptions.DontRequireReceiver);
        string onComplete = args["oncomplete"] as string;
        if (onComplete != null && args.ContainsKey("oncompleteparams"))
            target.SendMessage(onComplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        else if (onComplete != null)
            target.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Tweens end as they start, so none is ever running to stop.
    /// </summary>
    public static void Stop()
    {
    }

    public static void Stop(GameObject target)
    {
    }
}
