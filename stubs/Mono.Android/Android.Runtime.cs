// Stand-in for .NET for Android's Android.Runtime. JNIEnv starts a JVM in the process, with the jars beside
// the program and org.json on its class path, and attaches each thread on its first JNI call.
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
	public sealed class RegisterAttribute (string name, string? signature, string? connector) : Attribute {
		public RegisterAttribute (string name) : this (name, null, null) {}

		public string Name => name;
		public string? Signature => signature;
		public string? Connector => connector;
		public bool DoNotGenerateAcw { get; set; }
	}

	public interface IJavaObject {
		IntPtr Handle { get; }
	}

	public class XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : JniPeerMembers (jniPeerTypeName, managedPeerType) {
	}

	public static class JNINativeWrapper {
		// Java.Lang.Object catches what the delegate throws.
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	// Functions are called by their index in jni.h's JNINativeInterface_, with four arguments after the JNIEnv:
	// one that takes fewer ignores the rest, and object, int and boolean results all come back in the return
	// register (x86-64 and arm64 calling conventions).
	public static unsafe class JNIEnv {
		struct InitArgs { public int Version, OptionCount; public IntPtr* Options; public byte IgnoreUnrecognized; }

		static readonly IntPtr vm, toString;
		[ThreadStatic] static IntPtr env;

		static JNIEnv ()
		{
			string home = Environment.GetEnvironmentVariable ("JAVA_HOME") ?? "/usr/lib/jvm/default-java";
			var create = (delegate* unmanaged<IntPtr*, IntPtr*, InitArgs*, int>) NativeLibrary.GetExport (NativeLibrary.Load (home + "/lib/server/libjvm.so"), "JNI_CreateJavaVM");
			var jars = Directory.GetFiles (AppContext.BaseDirectory, "*.jar").Append ("/usr/share/java/com.android.json.jar");
			IntPtr* option = stackalloc IntPtr [] { Marshal.StringToHGlobalAnsi ("-Djava.class.path=" + string.Join (':', jars)), 0 };
			var args = new InitArgs { Version = 0x10008, OptionCount = 1, Options = option };
			IntPtr jvm, jenv;
			if (create (&jvm, &jenv, &args) != 0)
				throw new InvalidOperationException ("The JVM did not start.");
			(vm, env) = (jvm, jenv);
			toString = GetMethodID (FindClass ("java/lang/Object"), "toString.()Ljava/lang/String;", false);
		}

		static nint Call (int index, nint a = 0, nint b = 0, nint c = 0, nint d = 0)
		{
			if (env == 0) {
				IntPtr attached;
				// JavaVM function 7: AttachCurrentThreadAsDaemon.
				((delegate* unmanaged<IntPtr, IntPtr*, IntPtr, int>) (*(IntPtr**) vm) [7]) (vm, &attached, 0);
				env = attached;
			}
			return ((delegate* unmanaged<nint, nint, nint, nint, nint, nint>) (*(IntPtr**) env) [index]) (env, a, b, c, d);
		}

		// Calls the function and turns a pending Java exception into a managed one.
		internal static nint Invoke (int index, nint a, nint b = 0, nint c = 0, nint d = 0)
		{
			nint result = Call (index, a, b, c, d), e = Call (15);
			if (e == 0)
				return result;
			Call (17);
			string? text = GetString (Call (36, e, toString), JniHandleOwnership.TransferLocalRef);
			DeleteLocalRef (e);
			throw new Exception (text);
		}

		static byte [] Utf8 (string text) => Encoding.UTF8.GetBytes (text + "\0");

		public static IntPtr NewString (string? text)
		{
			if (text == null)
				return 0;
			fixed (char* chars = text)
				return Invoke (163, (nint) chars, text.Length);
		}

		public static string? GetString (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == 0)
				return null;
			var chars = (char*) Call (165, value);
			string text = new string (chars, 0, (int) Call (164, value));
			Call (166, value, (nint) chars);
			Release (value, transfer);
			return text;
		}

		public static T []? GetArray<T> (IntPtr array_ptr) where T : class, IJavaObject
		{
			if (array_ptr == 0)
				return null;
			var items = new T [(int) Call (171, array_ptr)];
			for (int i = 0; i < items.Length; i++)
				items [i] = Java.Lang.Object.GetObject<T> (Invoke (173, array_ptr, i), JniHandleOwnership.TransferLocalRef)!;
			return items;
		}

		public static void DeleteLocalRef (IntPtr value)
		{
			if (value != 0)
				Call (23, value);
		}

		internal static void Release (IntPtr value, JniHandleOwnership transfer)
		{
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (value);
			else if (transfer == JniHandleOwnership.TransferGlobalRef && value != 0)
				Call (22, value);
		}

		// A global reference to value, which is released as transfer says.
		internal static IntPtr ToGlobal (IntPtr value, JniHandleOwnership transfer)
		{
			IntPtr global = value == 0 ? 0 : Call (21, value);
			Release (value, transfer);
			return global;
		}

		internal static bool IsSameObject (IntPtr a, IntPtr b) => (byte) Call (24, a, b) != 0;

		internal static IntPtr FindClass (string name)
		{
			fixed (byte* n = Utf8 (name))
				return ToGlobal (Invoke (6, (nint) n), JniHandleOwnership.TransferLocalRef);
		}

		// encodedMember: "name.signature".
		internal static IntPtr GetMethodID (IntPtr type, string encodedMember, bool isStatic)
		{
			int dot = encodedMember.IndexOf ('.');
			fixed (byte* n = Utf8 (encodedMember [..dot]), s = Utf8 (encodedMember [(dot + 1)..]))
				return Invoke (isStatic ? 113 : 33, type, (nint) n, (nint) s);
		}

		internal static void RegisterNatives (IntPtr type, string name, string signature, IntPtr function)
		{
			fixed (byte* n = Utf8 (name), s = Utf8 (signature)) {
				// One JNINativeMethod: name, signature, function.
				IntPtr* method = stackalloc IntPtr [] { (nint) n, (nint) s, function };
				Invoke (215, type, (nint) method, 1);
			}
		}
	}
}
