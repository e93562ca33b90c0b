// Stand-in for the Chartboost ad service, which is not rebuilt: caching a location gives a blank
// ad at once, and showing it prints a line.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;

		CBLocation (string name)
		{
			this.name = name;
		}

		public static readonly CBLocation Default = new CBLocation ("Default");

		public override string ToString ()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		static HashSet<CBLocation> cached = new HashSet<CBLocation> ();

		public static event Action<CBLocation> didCacheInterstitial;

		public static void cacheInterstitial (CBLocation location)
		{
			cached.Add (location);
			if (didCacheInterstitial != null)
				didCacheInterstitial (location);
		}

		public static void showInterstitial (CBLocation location)
		{
			if (cached.Remove (location))
				Console.WriteLine ("ad: interstitial " + location);
		}
	}
}
