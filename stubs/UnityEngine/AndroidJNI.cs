// Stand-in for the Unity engine's JNI bridge and the Android side behind it: the player class's
// static field currentActivity holds one instance of the game's activity class, whose advert methods
// change the banner state that the host prints. Unknown names give IntPtr.Zero, as JNI does.
using System;

namespace UnityEngine
{
	public struct jvalue { }

	public static class AndroidJNI
	{
		/// <summary>The banner of the Android side: adverts enabled or disabled, banner shown or hidden.</summary>
		public static bool adsEnabled = true, bannerShown;

		const string playerClass = "com/unity3d/player/UnityPlayer", activityClass = "com/torrezo/tower/RecdenactActivity";
		static readonly string[] adMethods = { "EnableAds", "DisableAds", "ShowAdv", "HideAdv" };
		static readonly IntPtr player = (IntPtr)1, activity = (IntPtr)2, currentActivity = (IntPtr)3, instance = (IntPtr)4;
		const int firstMethod = 10;

		public static int AttachCurrentThread() { return 0; }
		public static IntPtr FindClass(string name)
		{
			return name == playerClass ? player : name == activityClass ? activity : IntPtr.Zero;
		}
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			return clazz == player && name == "currentActivity" && sig == "Landroid/app/Activity;" ? currentActivity : IntPtr.Zero;
		}
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
		{
			return clazz == player && fieldID == currentActivity ? instance : IntPtr.Zero;
		}
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			int i = Array.IndexOf(adMethods, name);
			return clazz == activity && sig == "()V" && i >= 0 ? (IntPtr)(firstMethod + i) : IntPtr.Zero;
		}
		// The handles here are plain numbers that nothing holds, so there is nothing to release.
		public static void DeleteLocalRef(IntPtr obj) { }
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) { return obj == instance && clazz == activity; }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			if (obj != instance) return;
			long i = methodID.ToInt64() - firstMethod;
			string method = i >= 0 && i < adMethods.Length ? adMethods[i] : "";
			if (method == "EnableAds") adsEnabled = true;
			if (method == "DisableAds") adsEnabled = false;
			if (method == "ShowAdv") bannerShown = true;
			if (method == "HideAdv") bannerShown = false;
		}
	}
}
