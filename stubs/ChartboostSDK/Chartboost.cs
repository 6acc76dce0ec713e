// Stand-in for the Chartboost ad SDK (not its code): the members the scripts call. It shows no ads,
// caches none and raises none of its events.
using System;

namespace ChartboostSDK {

	public class CBLocation {
		public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");

		readonly string name;

		CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}

	public class Chartboost {
		/// <summary>
		/// Raised by the SDK when a rewarded video has been watched to the end.
		/// </summary>
#pragma warning disable CS0067
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
#pragma warning restore CS0067

		public static void cacheInterstitial(CBLocation location) {
		}
	}
}
