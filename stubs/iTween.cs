// Stand-in for the iTween tweening library (not iTween): MoveTo moves an object to "position", or
// to "x"/"y"/"z" on those axes only, over "time" seconds after "delay" seconds of game time, eased
// by "easeType". Keys that it does not know are ignored.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeInBounce, easeInOutBack }

    Hashtable args;
    float elapsed;
    bool begun;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    float Get(string key, float fallback) { return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback; }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Get("delay", 0), time = Get("time", 1);
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = to = transform.position;
            if (args.ContainsKey("position")) to = (Vector3)args["position"];
            to = new Vector3(Get("x", to.x), Get("y", to.y), Get("z", to.z));
        }
        float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        if (args.ContainsKey("easeType") && (EaseType)args["easeType"] == EaseType.easeOutQuad) t = t * (2 - t);
        transform.position = from + (to - from) * t;
        if (t >= 1) Destroy(this);
    }
}
