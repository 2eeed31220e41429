// Stand-ins for the Android API types that the binding takes or returns, and that an app uses to get their
// values; the Java classes behind them are the stand-ins in ../java/android.
using System;
using Android.Runtime;
using Java.Interop;

namespace Android.App {
	public class Application : Android.Content.Context {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/app/Application", typeof (Application));

		unsafe Application () : base (0, JniHandleOwnership.DoNotTransfer)
		{
			SetHandle (_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// The app's one Application.
		public static Android.Content.Context Context { get; } = new Application ();
	}
}

namespace Android.Content {
	public class Context (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/content/Context", typeof (Context));

		public const string AudioService = "audio";

		public unsafe Java.Lang.Object? GetSystemService (string name)
		{
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				var __arg = new JniArgumentValue (native_name);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSystemService.(Ljava/lang/String;)Ljava/lang/Object;", this, &__arg);
				return GetObject<Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}
	}

	public class Intent : Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/content/Intent", typeof (Intent));

		public unsafe Intent () : base (0, JniHandleOwnership.DoNotTransfer)
		{
			SetHandle (_members.InstanceMethods.StartCreateInstance ("()V", GetType (), null).Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
	}
}

namespace Android.Views {
	public class View (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
	}
}

namespace Android.Media {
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
			try {
				return JNIEnv.GetArray<AudioDeviceInfo> (devices);
			} finally {
				JNIEnv.DeleteLocalRef (devices);
			}
		}
	}

	public sealed class AudioDeviceInfo (IntPtr javaReference, JniHandleOwnership transfer) : Java.Lang.Object (javaReference, transfer) {
		static readonly JniPeerMembers _members = new XAPeerMembers ("android/media/AudioDeviceInfo", typeof (AudioDeviceInfo));

		public unsafe int Id => _members.InstanceMethods.InvokeAbstractInt32Method ("getId.()I", this, null);
		public unsafe AudioDeviceType Type => (AudioDeviceType) _members.InstanceMethods.InvokeAbstractInt32Method ("getType.()I", this, null);
		public unsafe bool IsSource => _members.InstanceMethods.InvokeAbstractBooleanMethod ("isSource.()Z", this, null);
	}
}
