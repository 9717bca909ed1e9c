// Stand-in for the iTween asset: each call applies the tween's end state at once.
using System.Collections;
using UnityEngine;

public class iTween {
    public static Hashtable Hash(params object[] args) {
        Hashtable hash = new Hashtable();
        for (int x = 0; x + 1 < args.Length; x += 2) {
            hash[args[x]] = args[x + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) {
        if (IsLocal(args)) {
            target.transform.localPosition = (Vector3)args["position"];
        }
        else {
            target.transform.position = (Vector3)args["position"];
        }
    }

    public static void RotateTo(GameObject target, Hashtable args) {
        if (IsLocal(args)) {
            target.transform.localEulerAngles = (Vector3)args["rotation"];
        }
        else {
            target.transform.eulerAngles = (Vector3)args["rotation"];
        }
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) {
        target.transform.eulerAngles = rotation;
    }

    /// <summary>
    /// The tween ends at the object's own scale, which it already has.
    /// </summary>
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) {
    }

    private static bool IsLocal(Hashtable args) {
        return args["islocal"] is bool local && local;
    }
}
