// Stand-in for the IGAWorks analytics plug-in: it prints what it would record.
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		public static void InitPlugin() { Debug.Log("[analytics] init"); }

		public static class Common
		{
			public static void startApplication() { Debug.Log("[analytics] application start"); }
			public static void startSession() { Debug.Log("[analytics] session start"); }
			public static void endSession() { Debug.Log("[analytics] session end"); }
		}
	}
}
