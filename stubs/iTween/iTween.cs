// Stand-in for the iTween tweening plug-in: MoveTo, ShakePosition and FadeFrom run as a component of their target
// over "time" (after "delay"), all eased linearly, then call "oncomplete" on "oncompletetarget"; Stop ends them.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    public enum LoopType
    {
        none
    }

    private Hashtable args;
    private string kind;
    private bool local;
    private Vector3 from;
    private float fromAlpha;
    private float elapsed;
    private bool stopped;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, "shake", args);
    }

    public static void FadeFrom(GameObject target, Hashtable args)
    {
        Launch(target, "fade", args);
    }

    public static void Stop(GameObject target)
    {
        foreach (Component c in target.components)
        {
            iTween tween = c as iTween;
            if ((object)tween != null && !tween.stopped)
            {
                tween.stopped = true;
                Destroy(tween);
            }
        }
    }

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = (iTween)target.AddComponent(typeof(iTween));
        tween.kind = kind;
        tween.args = args;
        tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.from = tween.local ? target.transform.localPosition : target.transform.position;
        if (target.renderer != null)
        {
            tween.fromAlpha = target.renderer.material.color.a;
        }
    }

    private float Get(string key, float value)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : value;
    }

    private void Place(Vector3 p)
    {
        if (local)
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
    }

    private void Update()
    {
        if (stopped)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01((elapsed - Get("delay", 0)) / Get("time", 1));
        if (kind == "move")
        {
            // The target position must be a Vector3 in this stub; iTween also accepts a Transform,
            // which this cast throws on.
            Place(from + ((Vector3)args["position"] - from) * t);
        }
        else if (kind == "shake")
        {
            // Swings side to side, dying away, and ends where it began.
            float swing = Get("x", 0) * (1 - t);
            Place(from + new Vector3(Time.frameCount % 2 == 0 ? swing : -swing, 0, 0));
        }
        else if (renderer != null)
        {
            Color c = renderer.material.color;
            float start = Get("amount", Get("alpha", 0));
            c.a = start + (fromAlpha - start) * t;
            renderer.material.color = c;
        }
        if (t >= 1)
        {
            stopped = true;
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
            {
                GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
                target.SendMessage((string)args["oncomplete"]);
            }
        }
    }
}
