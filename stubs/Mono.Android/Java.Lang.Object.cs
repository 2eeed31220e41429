// Stand-in for .NET for Android's Java.Lang.Object. An instance of a class that implements Java interfaces gets
// a Java peer (mono.android.ManagedPeer) whose calls reach it through the interfaces' [Register] connectors.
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
			JNIEnv.RegisterNatives (managedPeer.Class, "call", "(Ljava/lang/Object;Ljava/lang/String;[Ljava/lang/Object;)Ljava/lang/String;",
				(IntPtr) (delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) &Dispatch);
		}

		public unsafe Object ()
		{
			string interfaces = string.Join (',', GetType ().GetInterfaces ().Select (i => i.GetCustomAttribute<RegisterAttribute> ()?.Name).OfType<string> ());
			// A type that implements no [Register] interface returns here without a Java object,
			// and its handle stays zero. In .NET for Android every such instance gets a Java peer
			// of its generated class.
			if (interfaces.Length == 0)
				return;
			IntPtr names = JNIEnv.NewString (interfaces);
			var arg = new JniArgumentValue (names);
			// JNI function 116: CallStaticObjectMethodA.
			SetHandle (JNIEnv.Invoke (116, managedPeer.Class, managedPeer.Method ("create.(Ljava/lang/String;)Ljava/lang/Object;", true), (nint) (&arg)), JniHandleOwnership.TransferLocalRef);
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

		// ManagedPeer.call: Java called method on peer with the arguments in an Object []; returns what it threw.
		[UnmanagedCallersOnly]
		static unsafe IntPtr Dispatch (IntPtr jnienv, IntPtr type, IntPtr peer, IntPtr method, IntPtr arguments)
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
					IntPtr value = JNIEnv.Invoke (173, arguments, i - 2);
					values [i] = parameters [i].ParameterType == typeof (bool) ? (byte) JNIEnv.Invoke (39, value, boolean.Method ("booleanValue.()Z", false)) != 0 : value;
				}
				handler.DynamicInvoke (values);
				return 0;
			} catch (Exception e) {
				return JNIEnv.NewString ((e is TargetInvocationException ? e.InnerException! : e).Message);
			}
		}
	}
}
