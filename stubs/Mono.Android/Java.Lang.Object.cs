// Stand-in for .NET for Android's Java.Lang.Object: a managed peer holding a global reference to its Java
// object. An instance of a class that implements Java interfaces gets, when it is constructed, a Java object
// of its own that implements them (mono.android.ManagedPeer); Java's calls on it reach the managed methods
// through the connectors in the interfaces' [Register] attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang {
	public class Object : IJavaObject, IJavaPeerable {
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));
		static readonly JniPeerMembers managedPeer = new XAPeerMembers ("mono/android/ManagedPeer", typeof (Object));
		static readonly JniPeerMembers boolean = new XAPeerMembers ("java/lang/Boolean", typeof (Object));
		static readonly List<Object> peers = new ();
		IntPtr handle;

		static unsafe Object ()
		{
			JNIEnv.RegisterNatives (managedPeer.Class, "call", "(Ljava/lang/Object;Ljava/lang/String;[Ljava/lang/Object;)V",
				(IntPtr) (delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, void>) &Dispatch);
		}

		public unsafe Object ()
		{
			string interfaces = string.Join (',', GetType ().GetInterfaces ().Select (i => i.GetCustomAttribute<RegisterAttribute> ()?.Name).OfType<string> ());
			if (interfaces.Length == 0)
				return;
			IntPtr names = JNIEnv.NewString (interfaces);
			var arg = new JniArgumentValue (names);
			SetHandle (managedPeer.StaticMethods.InvokeObjectMethod ("create.(Ljava/lang/String;)Ljava/lang/Object;", &arg).Handle, JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (names);
			lock (peers)
				peers.Add (this);
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new (handle);
		public virtual JniPeerMembers JniPeerMembers => _members;
		protected virtual IntPtr ThresholdClass => JniPeerMembers.Class;
		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			handle = JNIEnv.ToGlobal (value, transfer);
		}

		public static T? GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T> (handle, transfer);

		// The managed object whose Java object this is, or else a new T that wraps it.
		public static T? GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			if (handle == 0)
				return null;
			Object? peer;
			lock (peers)
				peer = peers.Find (p => JNIEnv.IsSameObject (p.handle, handle));
			if (peer == null)
				return (T) Activator.CreateInstance (typeof (T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [handle, transfer], null)!;
			JNIEnv.Release (handle, transfer);
			return (T) (object) peer;
		}

		// ManagedPeer.call: Java called method on peer, with its arguments boxed in an Object [].
		[UnmanagedCallersOnly]
		static unsafe void Dispatch (IntPtr jnienv, IntPtr type, IntPtr peer, IntPtr method, IntPtr arguments)
		{
			try {
				string? name = JNIEnv.GetString (method, JniHandleOwnership.DoNotTransfer);
				string [] connector = GetObject<Object> (peer, JniHandleOwnership.DoNotTransfer)!.GetType ().GetInterfaces ().SelectMany (i => i.GetMethods ())
					.Select (m => m.GetCustomAttribute<RegisterAttribute> ()).First (r => r?.Name == name)!.Connector!.Split (':');
				var handler = (Delegate) Type.GetType (connector [1].Replace ('/', '+'), true)!
					.GetMethod (connector [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)!.Invoke (null, null)!;
				var parameters = handler.Method.GetParameters ();
				var values = new object [parameters.Length];
				(values [0], values [1]) = (jnienv, peer);
				for (int i = 2; i < values.Length; i++) {
					IntPtr value = JNIEnv.GetObjectArrayElement (arguments, i - 2);
					values [i] = parameters [i].ParameterType == typeof (bool) ? (byte) JNIEnv.Invoke (39, value, boolean.Method ("booleanValue.()Z", false), null) != 0 : value;
				}
				handler.DynamicInvoke (values);
			} catch (Exception e) {
				JNIEnv.ThrowNew ("java/lang/RuntimeException", (e is TargetInvocationException ? e.InnerException! : e).Message);
			}
		}
	}
}
