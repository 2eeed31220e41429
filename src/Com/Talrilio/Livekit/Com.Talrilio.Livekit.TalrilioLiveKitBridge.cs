/*
 * Exposes a Java class to .NET through JNI, so managed code can construct it, call its instance
 * methods and one static method, and pass in Java callback objects. Every wrapper follows one
 * path: strings become Java local references, arguments go into a stack-allocated JniArgumentValue
 * array, the Java method is invoked by its name-plus-signature key through the shared static
 * _members, and local references are deleted in finally blocks. Two nested interfaces, IListener
 * and IResultCallback, describe the callback types that StartEvents, Connect and the Set*Enabled
 * methods accept. Their invoker classes work in both directions: they forward managed calls to a
 * Java implementation, and they route Java calls into a managed implementation. An instance must
 * be created through the public constructor, or wrapped by the runtime, before any instance method
 * is used.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Talrilio.Livekit {
	/// <summary>
	/// Binds this managed type to an existing Java class by its JNI name; DoNotGenerateAcw means no
	/// Java wrapper class is produced, because the Java class already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/talrilio/livekit/TalrilioLiveKitBridge", DoNotGenerateAcw=true)]
	public sealed class TalrilioLiveKitBridge : global::Java.Lang.Object {
		/// <summary>
		/// Per-class cache of JNI class and method lookups, set once in the static constructor and
		/// used by every wrapper below.
		/// </summary>
		static readonly JniPeerMembers _members;

		/// <summary>
		/// Raw JNI handle of the Java class object, read through the same shared lookup cache.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the binding runtime which Java class and managed
		/// type this peer belongs to.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java reference; transfer says whether this
		/// wrapper takes over that reference or leaves it with the caller.
		/// </summary>
		internal TalrilioLiveKitBridge (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Z)V", "")]
		public unsafe TalrilioLiveKitBridge (global::Android.Content.Context? p0, bool p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java instance is already attached to this peer, no second Java object is
			// created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1);
				// Creation is split in two: StartCreateInstance produces the Java object
				// reference, and FinishCreateInstance runs the Java constructor with the same
				// arguments.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Z)V", ((object) this).GetType (), __args);
				// The handle is attached before the Java constructor runs, so the managed peer is
				// already linked if that constructor calls back into managed code.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Z)V", this, __args);
			} finally {
				// Keeps the Context wrapper reachable until the JNI call ends, so its Java
				// reference is not released while Java still reads it.
				global::System.GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.Register ("audioDevicesJson", "()Ljava/lang/String;", "")]
		public unsafe string? AudioDevicesJson ()
		{
			// The key joins the Java method name and its JNI signature; "()Ljava/lang/String;"
			// means no arguments and a String result.
			const string __id = "audioDevicesJson.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// TransferLocalRef lets GetString consume and delete the returned local reference
			// after copying it into a .NET string.
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("connect", "(Ljava/lang/String;Ljava/lang/String;ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", "")]
		public unsafe void Connect (string? p0, string? p1, bool p2, global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback? p3)
		{
			// NewString creates JNI local references, which are limited per call frame, so every
			// one is deleted in the finally block even if the Java call throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				// A null callback is passed as IntPtr.Zero, which Java receives as null.
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("connect.(Ljava/lang/String;Ljava/lang/String;ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// Keeps the callback's managed wrapper alive for the whole call so its Java handle
				// stays valid.
				global::System.GC.KeepAlive (p3);
			}
		}

		[global::Android.Runtime.Register ("createRenderer", "(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z)Landroid/view/View;", "")]
		public unsafe global::Android.Views.View? CreateRenderer (global::Android.Content.Context? p0, string? p1, string? p2, string? p3, bool p4)
		{
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
			IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (p4);
				// Signature order is Context, three Strings, boolean, with a View returned.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("createRenderer.(Landroid/content/Context;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Z)Landroid/view/View;", this, __args);
				// Wraps the returned View reference in a managed peer and takes ownership of the
				// local reference.
				return global::Java.Lang.Object.GetObject<global::Android.Views.View> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::System.GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.Register ("disconnectAndRelease", "()V", "")]
		public unsafe void DisconnectAndRelease ()
		{
			const string __id = "disconnectAndRelease.()V";
			// No arguments, so null is passed instead of an argument array.
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[global::Android.Runtime.Register ("localIdentity", "()Ljava/lang/String;", "")]
		public unsafe string? LocalIdentity ()
		{
			const string __id = "localIdentity.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("releaseAllRenderers", "()V", "")]
		public unsafe void ReleaseAllRenderers ()
		{
			const string __id = "releaseAllRenderers.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		[global::Android.Runtime.Register ("releaseRenderer", "(Ljava/lang/String;)V", "")]
		public unsafe void ReleaseRenderer (string? p0)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// Only the single string argument needs a local reference, and it is released
				// right after the call.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("releaseRenderer.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[global::Android.Runtime.Register ("selectAudioDevice", "(Ljava/lang/String;Ljava/lang/String;)Z", "")]
		public unsafe bool SelectAudioDevice (string? p0, string? p1)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// The Java boolean result is returned directly; the string references are still
				// deleted by the finally block.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("selectAudioDevice.(Ljava/lang/String;Ljava/lang/String;)Z", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		[global::Android.Runtime.Register ("setCameraEnabled", "(ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", "")]
		public unsafe void SetCameraEnabled (bool p0, global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback? p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				// The callback handle is taken from the managed wrapper; KeepAlive below holds
				// that wrapper until Java has the reference.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("setCameraEnabled.(ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p1);
			}
		}

		[global::Android.Runtime.Register ("setMicrophoneEnabled", "(ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", "")]
		public unsafe void SetMicrophoneEnabled (bool p0, global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback? p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("setMicrophoneEnabled.(ZLcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p1);
			}
		}

		[global::Android.Runtime.Register ("setPreferredInputDevice", "(Landroid/media/AudioDeviceInfo;)Z", "")]
		public unsafe bool SetPreferredInputDevice (global::Android.Media.AudioDeviceInfo? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null AudioDeviceInfo is passed to Java as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("setPreferredInputDevice.(Landroid/media/AudioDeviceInfo;)Z", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		[global::Android.Runtime.Register ("setScreenShareEnabled", "(ZLandroid/content/Intent;Lcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", "")]
		public unsafe void SetScreenShareEnabled (bool p0, global::Android.Content.Intent? p1, global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback? p2)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				// The Intent may be null and is then passed to Java as null; both object arguments
				// are kept alive until the call returns.
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("setScreenShareEnabled.(ZLandroid/content/Intent;Lcom/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p1);
				global::System.GC.KeepAlive (p2);
			}
		}

		[global::Android.Runtime.Register ("setSubscribed", "(Ljava/lang/String;Ljava/lang/String;Z)Z", "")]
		public unsafe bool SetSubscribed (string? p0, string? p1, bool p2)
		{
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				// Argument order matches the signature: two Strings, then the boolean flag.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("setSubscribed.(Ljava/lang/String;Ljava/lang/String;Z)Z", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		[global::Android.Runtime.Register ("setVoiceGate", "(ZF)V", "")]
		public static unsafe void SetVoiceGate (bool p0, float p1)
		{
			// A static method needs no instance and no string conversions, so there is no
			// try/finally here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (p0);
			__args [1] = new JniArgumentValue (p1);
			// Goes through StaticMethods, which calls the method on the Java class and not on an
			// instance.
			_members.StaticMethods.InvokeVoidMethod ("setVoiceGate.(ZF)V", __args);
		}

		[global::Android.Runtime.Register ("snapshotJson", "()Ljava/lang/String;", "")]
		public unsafe string? SnapshotJson ()
		{
			const string __id = "snapshotJson.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[global::Android.Runtime.Register ("startEvents", "(Lcom/talrilio/livekit/TalrilioLiveKitBridge$Listener;)V", "")]
		public unsafe void StartEvents (global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IListener? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Passes the listener object to Java; the event strings later come back through
				// IListenerInvoker's n_OnEvent entry point.
				_members.InstanceMethods.InvokeAbstractVoidMethod ("startEvents.(Lcom/talrilio/livekit/TalrilioLiveKitBridge$Listener;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static TalrilioLiveKitBridge ()
		{
			// Runs once before any use of _members; it binds the JNI class name to this managed
			// type for all later lookups.
			_members = new XAPeerMembers ("com/talrilio/livekit/TalrilioLiveKitBridge", typeof (TalrilioLiveKitBridge));
		}

		/// <summary>
		/// Wraps a Java object that implements the Listener interface, so managed code can call it
		/// through IListener.
		/// </summary>
		[global::Android.Runtime.Register ("com/talrilio/livekit/TalrilioLiveKitBridge$Listener", DoNotGenerateAcw=true)]
		internal class IListenerInvoker : global::Java.Lang.Object, IListener {

			/// <summary>
			/// Its own lookup cache, bound to the nested Java interface and not to the outer class.
			/// </summary>
			static readonly JniPeerMembers _members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener = new XAPeerMembers ("com/talrilio/livekit/TalrilioLiveKitBridge$Listener", typeof (IListenerInvoker));

			static IntPtr java_class_ref {
				get {
					return _members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener; }
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener.JniPeerType.PeerReference.Handle; }
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener.ManagedPeerType; }
			}

			/// <summary>
			/// Called by the runtime when a Java Listener reaches managed code without a managed
			/// peer of its own.
			/// </summary>
			public IListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}

			static Delegate? cb_onEvent_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
			/// <summary>
			/// Creates the JNI-callable delegate on first use and stores it in a static field, so
			/// later registrations reuse the same delegate and it stays reachable.
			/// </summary>
			static Delegate GetOnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_onEvent_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_onEvent_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
				return cb_onEvent_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Entry point that Java calls when onEvent runs on a managed IListener. It finds the
			/// managed peer from the Java this reference and converts the three strings.
			/// </summary>
			static void n_OnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
			{
				global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IListener? __this = global::Java.Lang.Object.GetObject<global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				// DoNotTransfer because the Java caller owns these references; deleting them here
				// would invalidate them for Java.
				string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				string? p2 = global::Android.Runtime.JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.OnEvent (p0, p1, p2);
			}

			/// <summary>
			/// Forwards a managed OnEvent call to the wrapped Java object's onEvent and releases
			/// the three temporary string references afterward.
			/// </summary>
			public unsafe void OnEvent (string? p0, string? p1, string? p2)
			{
				IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
				IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
				IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [3];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					__args [2] = new JniArgumentValue (native_p2);
					_members_com_talrilio_livekit_TalrilioLiveKitBridge_Listener.InstanceMethods.InvokeAbstractVoidMethod ("onEvent.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
				}
			}

		}
		/// <summary>
		/// Wraps a Java ResultCallback so managed code can call it; it mirrors IListenerInvoker for
		/// a boolean-plus-string callback.
		/// </summary>
		[global::Android.Runtime.Register ("com/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback", DoNotGenerateAcw=true)]
		internal class IResultCallbackInvoker : global::Java.Lang.Object, IResultCallback {

			static readonly JniPeerMembers _members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback = new XAPeerMembers ("com/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback", typeof (IResultCallbackInvoker));

			static IntPtr java_class_ref {
				get {
					return _members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback; }
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override IntPtr ThresholdClass {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback.JniPeerType.PeerReference.Handle; }
			}

			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
			protected override global::System.Type ThresholdType {
				get { return _members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback.ManagedPeerType; }
			}

			public IResultCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
			{
			}

			static Delegate? cb_onResult_OnResult_ZLjava_lang_String_;
			/// <summary>
			/// Lazily creates and caches the delegate named in IResultCallback's Register
			/// attribute, so Java can dispatch onResult into managed code.
			/// </summary>
			static Delegate GetOnResult_ZLjava_lang_String_Handler ()
			{
				if (cb_onResult_OnResult_ZLjava_lang_String_ == null)
					cb_onResult_OnResult_ZLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZL_V) n_OnResult_ZLjava_lang_String_);
				return cb_onResult_OnResult_ZLjava_lang_String_;
			}

			/// <summary>
			/// The Java boolean arrives as a plain value; only the string needs converting from a
			/// JNI reference.
			/// </summary>
			static void n_OnResult_ZLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
			{
				global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback? __this = global::Java.Lang.Object.GetObject<global::Com.Talrilio.Livekit.TalrilioLiveKitBridge.IResultCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.OnResult (p0, p1);
			}

			/// <summary>
			/// Managed callers use this to invoke onResult on the Java implementation. It creates
			/// one local reference for the message and deletes it in finally.
			/// </summary>
			public unsafe void OnResult (bool p0, string? p1)
			{
				IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (p0);
					__args [1] = new JniArgumentValue (native_p1);
					_members_com_talrilio_livekit_TalrilioLiveKitBridge_ResultCallback.InstanceMethods.InvokeAbstractVoidMethod ("onResult.(ZLjava/lang/String;)V", this, __args);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
			}

		}

		/// <summary>
		/// The third Register argument names the invoker type the runtime uses to wrap a Java
		/// Listener that has no managed peer.
		/// </summary>
		[global::Android.Runtime.Register ("com/talrilio/livekit/TalrilioLiveKitBridge$Listener", "", "Com.Talrilio.Livekit.TalrilioLiveKitBridge/IListenerInvoker")]
		public interface IListener : IJavaObject, IJavaPeerable {
			/// <summary>
			/// Points the runtime to the handler getter, which produces the delegate Java calls for
			/// onEvent.
			/// </summary>
			[global::Android.Runtime.Register ("onEvent", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetOnEvent_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler:Com.Talrilio.Livekit.TalrilioLiveKitBridge/IListenerInvoker, Talrilio.Maui.LiveKit")]
			void OnEvent (string? p0, string? p1, string? p2);
		}

		/// <summary>
		/// Callback type accepted by Connect and the camera, microphone and screen-share methods;
		/// Java reports back through onResult with a boolean and a string.
		/// </summary>
		[global::Android.Runtime.Register ("com/talrilio/livekit/TalrilioLiveKitBridge$ResultCallback", "", "Com.Talrilio.Livekit.TalrilioLiveKitBridge/IResultCallbackInvoker")]
		public interface IResultCallback : IJavaObject, IJavaPeerable {
			[global::Android.Runtime.Register ("onResult", "(ZLjava/lang/String;)V", "GetOnResult_ZLjava_lang_String_Handler:Com.Talrilio.Livekit.TalrilioLiveKitBridge/IResultCallbackInvoker, Talrilio.Maui.LiveKit")]
			void OnResult (bool p0, string? p1);
		}
	}
}

#pragma warning restore 1591
