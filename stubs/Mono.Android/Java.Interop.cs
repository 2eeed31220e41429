// Stand-in for the Java.Interop part of .NET for Android: the member tables through which the bindings reach
// their Java class and its methods, by ids of the form "name.signature".
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop {
	public interface IJavaPeerable {
		JniObjectReference PeerReference { get; }
	}

	public readonly struct JniObjectReference {
		public JniObjectReference (IntPtr handle)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; }
	}

	// A JNI jvalue.
	[StructLayout (LayoutKind.Explicit)]
	public struct JniArgumentValue {
		[FieldOffset (0)] readonly IntPtr l;
		[FieldOffset (0)] readonly bool z;
		[FieldOffset (0)] readonly int i;
		[FieldOffset (0)] readonly float f;

		public JniArgumentValue (IntPtr value) { l = value; }
		public JniArgumentValue (bool value) { z = value; }
		public JniArgumentValue (int value) { i = value; }
		public JniArgumentValue (float value) { f = value; }
	}

	public sealed class JniType {
		internal JniType (IntPtr handle)
		{
			PeerReference = new JniObjectReference (handle);
		}

		public JniObjectReference PeerReference { get; }
	}

	public class JniPeerMembers {
		readonly string jniPeerTypeName;
		readonly ConcurrentDictionary<string, IntPtr> methods = new ();
		JniType? peerType;

		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			this.jniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			InstanceMethods = new JniInstanceMethods (this);
			StaticMethods = new JniStaticMethods (this);
		}

		public JniType JniPeerType => peerType ??= new JniType (JNIEnv.FindClass (jniPeerTypeName));
		public Type ManagedPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }

		IntPtr Class => JniPeerType.PeerReference.Handle;

		internal IntPtr Method (string encodedMember, bool isStatic) => methods.GetOrAdd (encodedMember, id => {
			int dot = id.IndexOf ('.');
			return JNIEnv.GetMethodID (Class, id [..dot], id [(dot + 1)..], isStatic);
		});

		public sealed unsafe class JniInstanceMethods {
			readonly JniPeerMembers members;

			internal JniInstanceMethods (JniPeerMembers members)
			{
				this.members = members;
			}

			// The Java object is allocated here and its constructor runs in FinishCreateInstance, once the peer holds it.
			public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new (JNIEnv.AllocObject (members.Class));

			public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => JNIEnv.CallNonvirtualVoidMethod (self.PeerReference.Handle, members.Class, members.Method ("<init>." + constructorSignature, false), parameters);

			public JniObjectReference InvokeAbstractObjectMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => new (JNIEnv.CallObjectMethod (self.PeerReference.Handle, members.Method (encodedMember, false), parameters));

			public void InvokeAbstractVoidMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JNIEnv.CallVoidMethod (self.PeerReference.Handle, members.Method (encodedMember, false), parameters);

			public bool InvokeAbstractBooleanMethod (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JNIEnv.CallBooleanMethod (self.PeerReference.Handle, members.Method (encodedMember, false), parameters);

			public int InvokeAbstractInt32Method (string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => JNIEnv.CallIntMethod (self.PeerReference.Handle, members.Method (encodedMember, false), parameters);
		}

		public sealed unsafe class JniStaticMethods {
			readonly JniPeerMembers members;

			internal JniStaticMethods (JniPeerMembers members)
			{
				this.members = members;
			}

			public void InvokeVoidMethod (string encodedMember, JniArgumentValue* parameters) => JNIEnv.CallStaticVoidMethod (members.Class, members.Method (encodedMember, true), parameters);

			public JniObjectReference InvokeObjectMethod (string encodedMember, JniArgumentValue* parameters) => new (JNIEnv.CallStaticObjectMethod (members.Class, members.Method (encodedMember, true), parameters));
		}
	}
}
