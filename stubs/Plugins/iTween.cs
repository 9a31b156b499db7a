// Stand-in for the iTween plug-in: ValueTo, ScaleTo and ColorTo with delay, time, four easings, names,
// onupdate and oncomplete messages; Stop and StopByName. A tween is a component on its object, run by the frames.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	string kind;
	float delay, duration, elapsed;
	bool begun, stopped;
	object from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");

	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale");

	public static void ColorTo(GameObject target, Hashtable args) => Launch(target, args, "color");

	public static void Stop()
	{
		foreach (var t in All()) t.End();
	}

	public static void StopByName(string name)
	{
		foreach (var t in All())
			if (name.Equals(t.args["name"])) t.End();
	}

	static iTween[] All() => Host.objects.SelectMany(g => g.components.OfType<iTween>()).ToArray();

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		var t = target.AddComponent<iTween>();
		t.args = args;
		t.kind = kind;
		t.delay = Number(args, "delay");
		t.duration = Number(args, "time");
	}

	static float Number(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;

	void End()
	{
		stopped = true;
		Destroy(this);
	}

	void Update()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun)
		{
			begun = true;
			from = kind == "value" ? Number(args, "from") : kind == "scale" ? transform.localScale : (object)Colour;
			// ValueTo tweens only floats here, while iTween's ValueTo also takes vectors, colours
			// and rects.
			to = kind == "value" ? Number(args, "to") : args[kind];
		}
		float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
		float e = Ease((string)args["easetype"], t);
		if (kind == "value")
		{
			Message("onupdate", t == 1f ? (float)to : (float)from + ((float)to - (float)from) * e);
		}
		else
		{
			if (kind == "scale") transform.localScale = Vector3.Lerp((Vector3)from, (Vector3)to, e);
			else Colour = Color.Lerp((Color)from, (Color)to, e);
			Message("onupdate", null);
		}
		if (t < 1f) return;
		End();
		Message("oncomplete", null);
	}

	Color Colour
	{
		get => GetComponent<Light>()?.color ?? GetComponent<Renderer>().material.color;
		set
		{
			if (GetComponent<Light>() != null) GetComponent<Light>().color = value;
			else GetComponent<Renderer>().material.color = value;
		}
	}

	void Message(string key, object value)
	{
		if (!args.ContainsKey(key)) return;
		var target = (GameObject)args[key + "target"] ?? gameObject;
		target.SendMessage((string)args[key], value);
	}

	static float Ease(string type, float t)
	{
		switch (type)
		{
			case "easeOutQuart": return 1f - (float)Math.Pow(1f - t, 4);
			case "easeInExpo": return (float)Math.Pow(2, 10 * (t - 1));
			case "easeOutBack":
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			// Any other easing, or none, is linear here, unlike iTween's full set of ease types.
			default: return t;
		}
	}
}
