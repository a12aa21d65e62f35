// Stand-in for the Android device behind Unity's Java bridge: the activity JRHelper talks to, the
// billing stand-in (it always answers unpaid), the share sheet and mail window (they print what
// they get), the locale and the permission checker (it grants). Another class name fails.
using System;
using System.Globalization;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
	}

	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			if (className == "com.norvevik.permissionchecker.PermissionRequester")
			{
				object listener = args[1];
				listener.GetType().GetMethod("onComplete").Invoke(listener, new object[] { true });
			}
			else if (className != "com.unity3d.player.UnityPlayer" && className != "java.util.Locale" && className != "activity" && className != "locale")
				throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T GetStatic<T>(string field)
		{
			if (className == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
			throw new Exception("java.lang.NoSuchFieldError: " + field);
		}

		public T CallStatic<T>(string method, params object[] args)
		{
			if (className == "java.util.Locale" && method == "getDefault") return (T)(object)new AndroidJavaObject("locale");
			throw new Exception("java.lang.NoSuchMethodError: " + method);
		}

		public T Call<T>(string method, params object[] args)
		{
			if (className == "locale" && method == "getCountry")
			{
				CultureInfo c = CultureInfo.CurrentCulture;
				return (T)(object)(c.IsNeutralCulture || c.Name == string.Empty ? string.Empty : new RegionInfo(c.Name).TwoLetterISORegionName);
			}
			throw new Exception("java.lang.NoSuchMethodError: " + method);
		}

		public void Call(string method, params object[] args)
		{
			if (className != "activity") throw new Exception("java.lang.NoSuchMethodError: " + method);
			switch (method)
			{
				case "initHelperGoogle":
					break;
				case "purchase":
				case "restorePurchase":
					Engine.FindByName("JRHelper").SendMessage("PurchaseResultAndroid", "{\"status\":0}");
					break;
				case "share":
					Debug.Log("[share sheet] " + args[0] + " " + args[1]);
					break;
				case "popEmailWindow":
					Debug.Log("[mail window] to " + args[2] + ": " + args[0] + " / " + args[1]);
					break;
				case "runOnUiThread":
					((AndroidJavaRunnable)args[0])();
					break;
				default:
					throw new Exception("java.lang.NoSuchMethodError: " + method);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
