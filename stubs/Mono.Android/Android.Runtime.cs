// Stand-in for the Android.Runtime part of .NET for Android (Mono.Android). JNIEnv starts one JVM in this
// process (libjvm from JAVA_HOME, else /usr/lib/jvm/default-java) with the jars beside the program and
// Debian's org.json on its class path, and makes the JNI calls; a thread is attached on its first call.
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
		// Java.Lang.Object, which calls the delegate, turns a managed exception into a Java one.
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public static class Extensions {
		public static TResult? JavaCast<TResult> (this IJavaObject? instance) where TResult : class, IJavaObject
			=> instance == null ? null : Java.Lang.Object.GetObject<TResult> (instance.Handle, JniHandleOwnership.DoNotTransfer);
	}

	// Calls go through the JNI function table by index: 6 FindClass, 14 ThrowNew, 15 ExceptionOccurred,
	// 17 ExceptionClear, 21/22/23 NewGlobalRef/DeleteGlobalRef/DeleteLocalRef, 24 IsSameObject, 27 AllocObject,
	// 33 GetMethodID, 36/39/51/63 Call{Object,Boolean,Int,Void}MethodA, 93 CallNonvirtualVoidMethodA,
	// 113 GetStaticMethodID, 116/143 CallStatic{Object,Void}MethodA, 163-166 NewString, GetStringLength,
	// GetStringChars, ReleaseStringChars, 171 GetArrayLength, 173 GetObjectArrayElement, 215 RegisterNatives.
	// Object, int and boolean results all come back in the return register, read here as a nint.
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

		static IntPtr Env {
			get {
				if (env == 0) {
					IntPtr attached;
					// JavaVM function 7: AttachCurrentThreadAsDaemon.
					((delegate* unmanaged<IntPtr, IntPtr*, IntPtr, int>) (*(IntPtr**) vm) [7]) (vm, &attached, 0);
					env = attached;
				}
				return env;
			}
		}

		static IntPtr Function (int index) => (*(IntPtr**) Env) [index];
		static nint Call (int index) => ((delegate* unmanaged<nint, nint>) Function (index)) (Env);
		static nint Call (int index, nint a) => ((delegate* unmanaged<nint, nint, nint>) Function (index)) (Env, a);
		static nint Call (int index, nint a, nint b) => ((delegate* unmanaged<nint, nint, nint, nint>) Function (index)) (Env, a, b);
		static nint Call (int index, nint a, nint b, nint c) => ((delegate* unmanaged<nint, nint, nint, nint, nint>) Function (index)) (Env, a, b, c);
		static nint Call (int index, nint a, nint b, nint c, nint d) => ((delegate* unmanaged<nint, nint, nint, nint, nint, nint>) Function (index)) (Env, a, b, c, d);
		static byte [] Utf8 (string text) => Encoding.UTF8.GetBytes (text + "\0");

		// A pending Java exception becomes a managed one.
		static nint Checked (nint result)
		{
			nint e = Call (15);
			if (e == 0)
				return result;
			Call (17);
			string? text = GetString (Call (36, e, toString, 0), JniHandleOwnership.TransferLocalRef);
			DeleteLocalRef (e);
			throw new Exception (text);
		}

		public static IntPtr NewString (string? text)
		{
			if (text == null)
				return 0;
			fixed (char* chars = text)
				return Checked (Call (163, (nint) chars, text.Length));
		}

		public static string? GetString (IntPtr value, JniHandleOwnership transfer)
		{
			if (value == 0)
				return null;
			var chars = (char*) Call (165, value, 0);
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
				items [i] = Java.Lang.Object.GetObject<T> (GetObjectArrayElement (array_ptr, i), JniHandleOwnership.TransferLocalRef)!;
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

		internal static IntPtr GetObjectArrayElement (IntPtr array, int index) => Checked (Call (173, array, index));

		internal static bool IsSameObject (IntPtr a, IntPtr b) => (byte) Call (24, a, b) != 0;

		internal static IntPtr FindClass (string name)
		{
			fixed (byte* n = Utf8 (name))
				return ToGlobal (Checked (Call (6, (nint) n)), JniHandleOwnership.TransferLocalRef);
		}

		// encodedMember: "name.signature".
		internal static IntPtr GetMethodID (IntPtr type, string encodedMember, bool isStatic)
		{
			int dot = encodedMember.IndexOf ('.');
			fixed (byte* n = Utf8 (encodedMember [..dot]), s = Utf8 (encodedMember [(dot + 1)..]))
				return Checked (Call (isStatic ? 113 : 33, type, (nint) n, (nint) s));
		}

		internal static IntPtr AllocObject (IntPtr type) => Checked (Call (27, type));

		// Calls the JNI function at index on target (an object, or a class for a static method) with args.
		internal static nint Invoke (int index, IntPtr target, IntPtr method, JniArgumentValue* args) => Checked (Call (index, target, method, (nint) args));

		internal static void CallNonvirtualVoidMethod (IntPtr self, IntPtr type, IntPtr method, JniArgumentValue* args) => Checked (Call (93, self, type, method, (nint) args));

		internal static void ThrowNew (string type, string message)
		{
			fixed (byte* t = Utf8 (type), m = Utf8 (message))
				Call (14, Call (6, (nint) t), (nint) m);
		}

		internal static void RegisterNatives (IntPtr type, string name, string signature, IntPtr function)
		{
			fixed (byte* n = Utf8 (name), s = Utf8 (signature)) {
				// One JNINativeMethod: name, signature, function.
				IntPtr* method = stackalloc IntPtr [] { (nint) n, (nint) s, function };
				Checked (Call (215, type, (nint) method, 1));
			}
		}
	}
}
