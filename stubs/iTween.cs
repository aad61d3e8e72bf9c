// Stand-in for the iTween tween library: ScaleTo tweens an object's scale over "time" seconds after
// "delay", then calls the "oncomplete" method by name on "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Hashtable args;
	private Vector3? from;
	private float elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		target.AddComponent<iTween>().args = args;
	}

	private void Update()
	{
		elapsed += Equals(args["ignoretimescale"], true) ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = (elapsed - Convert.ToSingle(args["delay"] ?? 0)) / Convert.ToSingle(args["time"]);
		if (t < 0) return;
		from ??= transform.localScale;
		transform.localScale = Vector3.Lerp(from.Value, (Vector3)args["scale"], Math.Min(t, 1));
		if (t < 1) return;
		Remove();
		if (args["oncomplete"] is string method) {
			((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage(method);
		}
	}
}
