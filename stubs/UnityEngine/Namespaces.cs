// Stand-ins for namespaces the game names only in `using` lines, and for the AOT attribute that
// marks native callbacks.
using System;

namespace UnityEngine.SceneManagement { class SceneManagementStandIn { } }
namespace UnityEngine.Advertisements { class AdvertisementsStandIn { } }
namespace GoogleMobileAds { class GoogleMobileAdsStandIn { } }

namespace AOT
{
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) { }
	}
}
