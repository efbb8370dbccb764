/*
 * Switches ads on and off in the Android activity through JNI. Each public method attaches the
 * thread and reads the activity that Unity is running in. It then calls a no-argument void Java
 * method, chosen by name, on a fixed activity class. The call happens only when the running
 * activity is an instance of that class. After a call that happens, m_Visible is true for Enable
 * and Show and false for Disable and Hide. When the activity has another class, nothing is called
 * and m_Visible keeps its value.
 */
using System;
using UnityEngine;
     
public static class AdvertisementManager
{
	public static bool m_Showing;
	/// <summary>
	/// Set only here, after a call reaches the activity; it is never read back from the Java side.
	/// </summary>
	public static bool m_Visible = false;
	
	public static void Enable() {
	    AndroidJNI.AttachCurrentThread();
	    IntPtr unityClassID  = AndroidJNI.FindClass( "com/unity3d/player/UnityPlayer" );
	    // The descriptor names an Activity-typed static field; it holds the activity the player
	    // runs in.
	    IntPtr unityActivityID  = AndroidJNI.GetStaticFieldID(unityClassID ,"currentActivity","Landroid/app/Activity;");
	    IntPtr unityActivityInstance  = AndroidJNI.GetStaticObjectField(unityClassID ,unityActivityID );

	    IntPtr recAdAct = AndroidJNI.FindClass( "com/torrezo/tower/RecdenactActivity" );

	    // "()V" means no arguments and a void return; a method ID is not a reference, so it needs
	    // no deletion.
	    IntPtr methodID = AndroidJNI.GetMethodID(recAdAct, "EnableAds", "()V");
	    
	    // Calling a method ID on an object of an unrelated class is undefined in JNI, so other
	    // activities are skipped.
	    if(AndroidJNI.IsInstanceOf(unityActivityInstance, recAdAct))
	    {
	         AndroidJNI.CallVoidMethod(unityActivityInstance, methodID, new jvalue[1]);
		     m_Visible = true;
	     }
	    // The looked-up class and activity are local references, which last as long as the thread
	    // stays attached unless they are deleted.
	    AndroidJNI.DeleteLocalRef(unityActivityInstance);
	    AndroidJNI.DeleteLocalRef(recAdAct);
	    AndroidJNI.DeleteLocalRef(unityClassID);
	}
	
	/// <summary>
	/// Same lookup as Enable, but calls DisableAds and clears m_Visible.
	/// </summary>
	public static void Disable() {
	    AndroidJNI.AttachCurrentThread();
	    IntPtr unityClassID  = AndroidJNI.FindClass( "com/unity3d/player/UnityPlayer" );
	    IntPtr unityActivityID  = AndroidJNI.GetStaticFieldID(unityClassID ,"currentActivity","Landroid/app/Activity;");
	    IntPtr unityActivityInstance  = AndroidJNI.GetStaticObjectField(unityClassID ,unityActivityID );

	    IntPtr recAdAct = AndroidJNI.FindClass( "com/torrezo/tower/RecdenactActivity" );

	    IntPtr methodID = AndroidJNI.GetMethodID(recAdAct, "DisableAds", "()V");
	    
	    if(AndroidJNI.IsInstanceOf(unityActivityInstance, recAdAct))
	    {
	         AndroidJNI.CallVoidMethod(unityActivityInstance, methodID, new jvalue[1]);
		     m_Visible = false;
	     }
	    AndroidJNI.DeleteLocalRef(unityActivityInstance);
	    AndroidJNI.DeleteLocalRef(recAdAct);
	    AndroidJNI.DeleteLocalRef(unityClassID);
	}

	/// <summary>
	/// Same lookup, calls HideAdv and clears m_Visible.
	/// </summary>
	public static void Hide() {
	    AndroidJNI.AttachCurrentThread();
	    IntPtr unityClassID  = AndroidJNI.FindClass( "com/unity3d/player/UnityPlayer" );
	    IntPtr unityActivityID  = AndroidJNI.GetStaticFieldID(unityClassID ,"currentActivity","Landroid/app/Activity;");
	    IntPtr unityActivityInstance  = AndroidJNI.GetStaticObjectField(unityClassID ,unityActivityID );

	    IntPtr recAdAct = AndroidJNI.FindClass( "com/torrezo/tower/RecdenactActivity" );

	    IntPtr methodID = AndroidJNI.GetMethodID(recAdAct, "HideAdv", "()V");
	    
	    if(AndroidJNI.IsInstanceOf(unityActivityInstance, recAdAct))
	    {
	         AndroidJNI.CallVoidMethod(unityActivityInstance, methodID, new jvalue[1]);
		     m_Visible = false;
	     }
	    AndroidJNI.DeleteLocalRef(unityActivityInstance);
	    AndroidJNI.DeleteLocalRef(recAdAct);
	    AndroidJNI.DeleteLocalRef(unityClassID);
	}

	/// <summary>
	/// Same lookup, calls ShowAdv and sets m_Visible.
	/// </summary>
	public static void Show() {
	    AndroidJNI.AttachCurrentThread();
	    IntPtr unityClassID  = AndroidJNI.FindClass( "com/unity3d/player/UnityPlayer" );
	    IntPtr unityActivityID  = AndroidJNI.GetStaticFieldID(unityClassID ,"currentActivity","Landroid/app/Activity;");
	    IntPtr unityActivityInstance  = AndroidJNI.GetStaticObjectField(unityClassID ,unityActivityID );

	    IntPtr recAdAct = AndroidJNI.FindClass( "com/torrezo/tower/RecdenactActivity" );

	    IntPtr methodID = AndroidJNI.GetMethodID(recAdAct, "ShowAdv", "()V");
	    
	    if(AndroidJNI.IsInstanceOf(unityActivityInstance, recAdAct))
	    {
	         AndroidJNI.CallVoidMethod(unityActivityInstance, methodID, new jvalue[1]);
		     m_Visible = true;
	     }
	    AndroidJNI.DeleteLocalRef(unityActivityInstance);
	    AndroidJNI.DeleteLocalRef(recAdAct);
	    AndroidJNI.DeleteLocalRef(unityClassID);
	}
}
