// Stand-in for the TouchControlsKit on-screen controls, a device that can't be had here: a control
// reads what the host has set under its name ("Steer.Horizontal", "Boost", ...); 0 otherwise.
using System.Collections.Generic;

namespace TouchControlsKit
{
	public enum EAxisType { Horizontal, Vertical }

	public enum EActionEvent { Press }

	public static class TCKInput
	{
		/// <summary>
		/// Set by the host: the value of each control, by name.
		/// </summary>
		public static Dictionary<string, float> held = new Dictionary<string, float> ();

		public static float GetAxis (string axisName, EAxisType axis)
		{
			float value;
			held.TryGetValue (axisName + "." + axis, out value);
			return value;
		}

		public static bool GetAction (string buttonName, EActionEvent action)
		{
			float value;
			return held.TryGetValue (buttonName, out value) && value != 0;
		}
	}
}
