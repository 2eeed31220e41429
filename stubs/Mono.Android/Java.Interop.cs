// Stand-in for .NET for Android's Java.Interop: the tables through which bindings reach Java methods by id.
using System;
using System.Collections.Concurrent;
using Android.Runtime;

namespace Java.Interop {
	public interface IJavaPeerable {
		JniObjectReference PeerReference { get; }
	}

	public readonly record struct JniObjectReference (IntPtr Handle);

	public sealed record JniType (JniObjectReference PeerReference);

	// A JNI jvalue: the value in its first bytes, little-endian.
	public readonly struct JniArgumentValue {
		readonly long value;

		public JniArgumentValue (IntPtr value) { this.value = value; }
		public JniArgumentValue (bool value) { this.value = value ? 1 : 0; }
		public JniArgumentValue (int value) { this.value = (uint) value; }
		public JniArgumentValue (float value) { this.value = (uint) BitConverter.SingleToInt32Bits (value); }
	}

	public class JniPeerMembers (string jniPeerTypeName, Type managedPeerType) {
		readonly ConcurrentDictionary<string, IntPtr> methods = new ();
		JniType? peerType;

		public JniType JniPeerType => peerType ??= new (new (JNIEnv.FindClass (jniPeerTypeName)));
		public Type ManagedPeerType => managedPeerType;
		public JniInstanceMethods InstanceMethods => new (this);
		public JniStaticMethods StaticMethods => new (this);

		internal IntPtr Class => JniPeerType.PeerReference.Handle;

		internal IntPtr Method (string encodedMember, bool isStatic) => methods.GetOrAdd (encodedMember, id => JNIEnv.GetMethodID (Class, id, isStatic));

		public readonly unsafe struct JniInstanceMethods (JniPeerMembers members) {
			// The Java object is allocated here; its constructor runs in FinishCreateInstance, once the peer holds it.
			public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new (JNIEnv.Invoke (27, members.Class));

			public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
				=> JNIEnv.Invoke (93, self.PeerReference.Handle, members.Class, members.Method ("<init>." + constructorSignature, false), (nint) parameters);

			public JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new (Invoke (36, encodedMember, self, parameters));
			public void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Invoke (63, encodedMember, self, parameters);
			public bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (byte) Invoke (39, encodedMember, self, parameters) != 0;
			public int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) Invoke (51, encodedMember, self, parameters);

			nint Invoke (int function, string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
				=> JNIEnv.Invoke (function, self.PeerReference.Handle, members.Method (encodedMember, false), (nint) parameters);
		}

		/// <summary>
		/// Only void static calls exist here. Java.Interop's static method table also has object,
		/// int and other result kinds.
		/// </summary>
		public readonly unsafe struct JniStaticMethods (JniPeerMembers members) {
			public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) => JNIEnv.Invoke (143, members.Class, members.Method (encodedMember, true), (nint) parameters);
		}
	}
}
