// Stand-ins for the Android types that the binding takes or returns, over the Java ones in ../java/android.
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.App {
	public class Application : Android.Content.Context {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/app/Application", typeof (Application));

		// JNI function 30: NewObjectA.
		Application () : base (JNIEnv.Invoke (30, _members.Class, _members.Method ("<init>.()V", false)), JniHandleOwnership.TransferLocalRef) {}

		// The app's one Application.
		public static Android.Content.Context Context { get; } = new Application ();
	}
}

namespace Android.Content {
	public class Context (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/content/Context", typeof (Context));

		public const string AudioService = "audio";

		/// <summary>
		/// Only the "audio" name gets a typed wrapper here, and any other service comes back as a
		/// plain Java.Lang.Object. .NET for Android instead wraps the result in the type bound to
		/// its Java class.
		/// </summary>
		public unsafe Java.Lang.Object? GetSystemService (string name)
		{
			IntPtr native_name = JNIEnv.NewString (name);
			var __arg = new JniArgumentValue (native_name);
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSystemService.(Ljava/lang/String;)Ljava/lang/Object;", this, &__arg);
			JNIEnv.DeleteLocalRef (native_name);
			// As on a phone, the audio service comes back as its own type.
			return name == AudioService ? GetObject<Android.Media.AudioManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef) : GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	public class Intent : Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/content/Intent", typeof (Intent));

		public Intent () : base (JNIEnv.Invoke (30, _members.Class, _members.Method ("<init>.()V", false)), JniHandleOwnership.TransferLocalRef) {}
	}
}

namespace Android.Views {
	public class View (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
	}
}

namespace Android.Media {
	/// <summary>
	/// Only three device types are declared here, far fewer than Android's, so any other type reads
	/// back as a bare number.
	/// </summary>
	public enum AudioDeviceType {
		BuiltinEarpiece = 1,
		BuiltinSpeaker = 2,
		BuiltinMic = 15,
	}

	[Flags]
	public enum GetDevicesTargets {
		Inputs = 1,
		Outputs = 2,
		All = 3,
	}

	public class AudioManager (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/media/AudioManager", typeof (AudioManager));

		public unsafe AudioDeviceInfo []? GetDevices (GetDevicesTargets flags)
		{
			var __arg = new JniArgumentValue ((int) flags);
			IntPtr devices = _members.InstanceMethods.InvokeAbstractObjectMethod ("getDevices.(I)[Landroid/media/AudioDeviceInfo;", this, &__arg).Handle;
			var items = JNIEnv.GetArray<AudioDeviceInfo> (devices);
			JNIEnv.DeleteLocalRef (devices);
			return items;
		}
	}

	public sealed class AudioDeviceInfo (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/media/AudioDeviceInfo", typeof (AudioDeviceInfo));

		public unsafe int Id => _members.InstanceMethods.InvokeAbstractInt32Method ("getId.()I", this, null);
		public unsafe AudioDeviceType Type => (AudioDeviceType) _members.InstanceMethods.InvokeAbstractInt32Method ("getType.()I", this, null);
		public unsafe bool IsSource => _members.InstanceMethods.InvokeAbstractBooleanMethod ("isSource.()Z", this, null);
	}
}
