// Stand-in for the Android.Runtime part of .NET for Android (Mono.Android). JNIEnv starts one JVM in this
// process through JNI (libjvm from JAVA_HOME, else /usr/lib/jvm/default-java), with the jars beside the
// program and Debian's org.json on its class path, and makes the JNI calls; each thread is attached to the
// JVM on its first call.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Java.Interop;

namespace Android.Runtime {
	public enum JniHandleOwnership {
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class RegisterAttribute : Attribute {
		public RegisterAttribute (string name)
		{
			Name = name;
		}

		public RegisterAttribute (string name, string signature, string connector) : this (name)
		{
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }
		public string? Signature { get; }
		public string? Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	public interface IJavaObject {
		IntPtr Handle { get; }
	}

	public class XAPeerMembers : JniPeerMembers {
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType)
		{
		}
	}

	public static class JNINativeWrapper {
		// Java.Lang.Object, which calls the delegate, turns a managed exception into a Java one.
		public static Delegate CreateDelegate (Delegate dlg)
		{
			return dlg;
		}
	}

	public static class Extensions {
		public static TResult? JavaCast<TResult> (this IJavaObject? instance) where TResult : class, IJavaObject
		{
			return instance == null ? null : Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
		}
	}

	public static unsafe class JNIEnv {
		struct InitArgs { public int Version, OptionCount; public IntPtr* Options; public byte IgnoreUnrecognized; }

		static readonly IntPtr vm, toString;
		[ThreadStatic] static IntPtr env;

		static JNIEnv ()
		{
			string home = Environment.GetEnvironmentVariable ("JAVA_HOME") ?? "/usr/lib/jvm/default-java";
			var create = (delegate* unmanaged<IntPtr*, IntPtr*, InitArgs*, int>) NativeLibrary.GetExport (NativeLibrary.Load (Path.Combine (home, "lib/server/libjvm.so")), "JNI_CreateJavaVM");
			var jars = Directory.GetFiles (AppContext.BaseDirectory, "*.jar").Append ("/usr/share/java/com.android.json.jar");
			IntPtr* option = stackalloc IntPtr [] { Marshal.StringToHGlobalAnsi ("-Djava.class.path=" + string.Join (':', jars)), IntPtr.Zero };
			var args = new InitArgs { Version = 0x10008, OptionCount = 1, Options = option };
			IntPtr jvm, jenv;
			if (create (&jvm, &jenv, &args) != 0)
				throw new InvalidOperationException ("The JVM did not start.");
			vm = jvm;
			env = jenv;
			toString = GetMethodID (FindClass ("java/lang/Object"), "toString", "()Ljava/lang/String;", false);
		}

		static IntPtr Env {
			get {
				if (env == IntPtr.Zero) {
					IntPtr attached;
					// JavaVM function 7: AttachCurrentThreadAsDaemon.
					((delegate* unmanaged<IntPtr, IntPtr*, IntPtr, int>) (*(IntPtr**) vm) [7]) (vm, &attached, IntPtr.Zero);
					env = attached;
				}
				return env;
			}
		}

		// The JNIEnv function at that index of the JNI function table.
		static IntPtr Function (int index) => (*(IntPtr**) Env) [index];

		static byte [] Utf8 (string text) => Encoding.UTF8.GetBytes (text + "\0");

		// A pending Java exception becomes a managed one.
		static void Check ()
		{
			IntPtr e = ((delegate* unmanaged<IntPtr, IntPtr>) Function (15)) (Env);
			if (e == IntPtr.Zero)
				return;
			((delegate* unmanaged<IntPtr, void>) Function (17)) (Env);
			string? text = GetString (CallObjectMethod (e, toString, null), JniHandleOwnership.TransferLocalRef);
			DeleteLocalRef (e);
			throw new Exception (text);
		}

		static T Checked<T> (T value)
		{
			Check ();
			return value;
		}

		public static IntPtr NewString (string? text)
		{
			if (text == null)
				return IntPtr.Zero;
			fixed (char* chars = text)
				return Checked (((delegate* unmanaged<IntPtr, char*, int, IntPtr>) Function (163)) (Env, chars, text.Length));
		}

		public static string? GetString (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == IntPtr.Zero)
				return null;
			int length = ((delegate* unmanaged<IntPtr, IntPtr, int>) Function (164)) (Env, value);
			char* chars = ((delegate* unmanaged<IntPtr, IntPtr, IntPtr, char*>) Function (165)) (Env, value, IntPtr.Zero);
			string text = new string (chars, 0, length);
			((delegate* unmanaged<IntPtr, IntPtr, char*, void>) Function (166)) (Env, value, chars);
			Release (value, transfer);
			return text;
		}

		public static T []? GetArray<T> (IntPtr array_ptr) where T : class, IJavaObject
		{
			if (array_ptr == IntPtr.Zero)
				return null;
			var items = new T [((delegate* unmanaged<IntPtr, IntPtr, int>) Function (171)) (Env, array_ptr)];
			for (int i = 0; i < items.Length; i++)
				items [i] = Java.Lang.Object.GetObject<T> (GetObjectArrayElement (array_ptr, i), JniHandleOwnership.TransferLocalRef)!;
			return items;
		}

		public static void DeleteLocalRef (IntPtr value)
		{
			if (value != IntPtr.Zero)
				((delegate* unmanaged<IntPtr, IntPtr, void>) Function (23)) (Env, value);
		}

		internal static void Release (IntPtr value, JniHandleOwnership transfer)
		{
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (value);
			else if (transfer == JniHandleOwnership.TransferGlobalRef && value != IntPtr.Zero)
				((delegate* unmanaged<IntPtr, IntPtr, void>) Function (22)) (Env, value);
		}

		// A global reference to value, released as transfer says.
		internal static IntPtr ToGlobal (IntPtr value, JniHandleOwnership transfer)
		{
			IntPtr global = value == IntPtr.Zero ? IntPtr.Zero : ((delegate* unmanaged<IntPtr, IntPtr, IntPtr>) Function (21)) (Env, value);
			Release (value, transfer);
			return global;
		}

		internal static bool IsSameObject (IntPtr a, IntPtr b) => ((delegate* unmanaged<IntPtr, IntPtr, IntPtr, byte>) Function (24)) (Env, a, b) != 0;

		internal static IntPtr FindClass (string name)
		{
			fixed (byte* n = Utf8 (name))
				return ToGlobal (Checked (((delegate* unmanaged<IntPtr, byte*, IntPtr>) Function (6)) (Env, n)), JniHandleOwnership.TransferLocalRef);
		}

		internal static IntPtr GetMethodID (IntPtr type, string name, string signature, bool isStatic)
		{
			fixed (byte* n = Utf8 (name), s = Utf8 (signature))
				return Checked (((delegate* unmanaged<IntPtr, IntPtr, byte*, byte*, IntPtr>) Function (isStatic ? 113 : 33)) (Env, type, n, s));
		}

		internal static IntPtr AllocObject (IntPtr type) => Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr>) Function (27)) (Env, type));

		internal static IntPtr CallObjectMethod (IntPtr self, IntPtr method, JniArgumentValue* args) => Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, IntPtr>) Function (36)) (Env, self, method, args));

		internal static bool CallBooleanMethod (IntPtr self, IntPtr method, JniArgumentValue* args) => Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, byte>) Function (39)) (Env, self, method, args)) != 0;

		internal static int CallIntMethod (IntPtr self, IntPtr method, JniArgumentValue* args) => Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, int>) Function (51)) (Env, self, method, args));

		internal static void CallVoidMethod (IntPtr self, IntPtr method, JniArgumentValue* args)
		{
			((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, void>) Function (63)) (Env, self, method, args);
			Check ();
		}

		internal static void CallNonvirtualVoidMethod (IntPtr self, IntPtr type, IntPtr method, JniArgumentValue* args)
		{
			((delegate* unmanaged<IntPtr, IntPtr, IntPtr, IntPtr, JniArgumentValue*, void>) Function (93)) (Env, self, type, method, args);
			Check ();
		}

		internal static IntPtr CallStaticObjectMethod (IntPtr type, IntPtr method, JniArgumentValue* args) => Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, IntPtr>) Function (116)) (Env, type, method, args));

		internal static void CallStaticVoidMethod (IntPtr type, IntPtr method, JniArgumentValue* args)
		{
			((delegate* unmanaged<IntPtr, IntPtr, IntPtr, JniArgumentValue*, void>) Function (143)) (Env, type, method, args);
			Check ();
		}

		internal static IntPtr GetObjectArrayElement (IntPtr array, int index) => Checked (((delegate* unmanaged<IntPtr, IntPtr, int, IntPtr>) Function (173)) (Env, array, index));

		internal static void ThrowNew (string type, string message)
		{
			fixed (byte* t = Utf8 (type), m = Utf8 (message))
				((delegate* unmanaged<IntPtr, IntPtr, byte*, int>) Function (14)) (Env, ((delegate* unmanaged<IntPtr, byte*, IntPtr>) Function (6)) (Env, t), m);
		}

		internal static void RegisterNatives (IntPtr type, string name, string signature, IntPtr function)
		{
			fixed (byte* n = Utf8 (name), s = Utf8 (signature)) {
				// One JNINativeMethod: name, signature, function.
				IntPtr* method = stackalloc IntPtr [] { (IntPtr) n, (IntPtr) s, function };
				Checked (((delegate* unmanaged<IntPtr, IntPtr, IntPtr*, int, int>) Function (215)) (Env, type, method, 1));
			}
		}
	}
}
