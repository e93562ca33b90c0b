using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SoccerCar
{
	public static class Utils
	{
		/// <summary>
		/// Breadth-first search of the descendants by name; null when absent.
		/// </summary>
		public static Transform FindDeepChildBFS (Transform parent, string name)
		{
			Queue<Transform> queue = new Queue<Transform> ();
			queue.Enqueue (parent);
			while (queue.Count > 0) {
				Transform current = queue.Dequeue ();
				for (int i = 0; i < current.childCount; i++) {
					Transform child = current.GetChild (i);
					if (child.name == name)
						return child;
					queue.Enqueue (child);
				}
			}
			return null;
		}

		/// <summary>
		/// Tests the condition every step seconds in a coroutine of owner: onSuccess once it holds,
		/// onFail once maxTime has passed.
		/// </summary>
		public static void ExecuteEach (MonoBehaviour owner, float step, float maxTime, Func<bool> condition, Action onSuccess, Action onFail)
		{
			owner.StartCoroutine (ExecutingEach (step, maxTime, condition, onSuccess, onFail));
		}

		static IEnumerator ExecutingEach (float step, float maxTime, Func<bool> condition, Action onSuccess, Action onFail)
		{
			for (float time = 0; time <= maxTime; time += step) {
				if (condition ()) {
					onSuccess ();
					yield break;
				}
				yield return new WaitForSeconds (step);
			}
			onFail ();
		}

		public static void ExecuteIn (MonoBehaviour owner, float seconds, Action action)
		{
			owner.StartCoroutine (ExecutingIn (seconds, action));
		}

		static IEnumerator ExecutingIn (float seconds, Action action)
		{
			yield return new WaitForSeconds (seconds);
			action ();
		}

		/// <summary>
		/// Whole minutes and the remaining whole seconds, e.g. 75.4 with "{0:D2}:{1:D2}" gives "01:15".
		/// </summary>
		public static string SecondsToTimer (float seconds, string format)
		{
			int whole = (int)seconds;
			return string.Format (format, whole / 60, whole % 60);
		}
	}
}
