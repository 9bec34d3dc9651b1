// Stand-in for the touch controls asset: the controller's stick and zones, and CFInput reading the touch state that the host sets.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
	public TouchZone[] touchZones;
	public TouchStick[] sticks;
}

public class TouchControl
{
	public bool initiallyHidden;
	bool shown;

	public bool hidden => initiallyHidden && !shown;

	public void Show() => shown = true;
	public void Show(bool skipAnim) => shown = true;
}

public class TouchStick : TouchControl { }

public class TouchZone : TouchControl
{
	public bool overrideScale;
	public float releasedScale = 1f;
}

public static class CFInput
{
	public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	public static readonly HashSet<string> heldButtons = new HashSet<string>();

	public static float GetAxis(string name) => axes.TryGetValue(name, out float value) ? value : 0f;
	public static bool GetButton(string name) => heldButtons.Contains(name);
}
