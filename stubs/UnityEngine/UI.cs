// Stand-in for the Unity engine's UI and events, not Unity itself: nothing is drawn; the start reads
// and drives these components by name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		UnityAction calls;

		public void AddListener (UnityAction call) { calls += call; }

		public void Invoke () { if (calls != null) calls (); }
	}

	public class UnityEvent<T0>
	{
		UnityAction<T0> calls;

		public void AddListener (UnityAction<T0> call) { calls += call; }

		public void Invoke (T0 arg0) { if (calls != null) calls (arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public float alpha { get; private set; } = 1;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale)
		{
			// The alpha is set at once here, and duration and ignoreTimeScale are ignored; Unity
			// instead fades the graphic's alpha over the given duration.
			this.alpha = alpha;
		}
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	/// <summary>
	/// Setting text does not raise onEndEdit.
	/// </summary>
	public class InputField : MonoBehaviour
	{
		public string text = "";
		public UnityEvent<string> onEndEdit = new UnityEvent<string> ();
	}

	public class Dropdown : MonoBehaviour
	{
		public class OptionData
		{
			public string text;

			public OptionData (string text) { this.text = text; }
		}

		int current;
		public List<OptionData> options = new List<OptionData> ();
		public UnityEvent<int> onValueChanged = new UnityEvent<int> ();

		public int value {
			get { return current; }
			// Unlike Unity, which clamps the value to the options' range, this setter stores any
			// index.
			set { if (value != current) { current = value; onValueChanged.Invoke (value); } }
		}
	}

	public class Toggle : MonoBehaviour
	{
		bool on;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool> ();

		public bool isOn {
			get { return on; }
			set { if (value != on) { on = value; onValueChanged.Invoke (value); } }
		}
	}
}
