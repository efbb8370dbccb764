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

		static readonly string[] names = { "com/unity3d/player/UnityPlayer", "com/torrezo/tower/RecdenactActivity",
			"currentActivity", "EnableAds", "DisableAds", "ShowAdv", "HideAdv" };
		static readonly IntPtr activity = (IntPtr)100;

		static IntPtr Handle(string name) { return (IntPtr)(Array.IndexOf(names, name) + 1); }

		public static int AttachCurrentThread() { return 0; }
		public static IntPtr FindClass(string name)
		{
			IntPtr h = Handle(name);
			return h == Handle(names[0]) || h == Handle(names[1]) ? h : IntPtr.Zero;
		}
		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig)
		{
			return clazz == Handle(names[0]) && name == "currentActivity" && sig == "Landroid/app/Activity;" ? Handle(name) : IntPtr.Zero;
		}
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID)
		{
			return clazz == Handle(names[0]) && fieldID == Handle("currentActivity") ? activity : IntPtr.Zero;
		}
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
		{
			IntPtr h = Handle(name);
			return clazz == Handle(names[1]) && sig == "()V" && h.ToInt64() > 3 ? h : IntPtr.Zero;
		}
		public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) { return obj == activity && clazz == Handle(names[1]); }
		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			if (obj != activity) return;
			string method = methodID.ToInt64() > 3 ? names[methodID.ToInt64() - 1] : "";
			if (method == "EnableAds") adsEnabled = true;
			if (method == "DisableAds") adsEnabled = false;
			if (method == "ShowAdv") bannerShown = true;
			if (method == "HideAdv") bannerShown = false;
		}
	}
}
