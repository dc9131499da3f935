// Stand-in for Android.Runtime: the binding's attributes, peer interface and JNIEnv calls,
// answered by the fake JVM's handle table in Java.Interop.cs.
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	/// <summary>
	/// Attributes and JNIEnv calls here read the fake JVM's handle table: strings and arrays are
	/// looked up by handle, and any ownership but DoNotTransfer releases the handle after reading.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) => Name = name;

		public RegisterAttribute(string name, string signature, string connector) : this(name)
		{
			Signature = signature;
			Connector = connector;
		}

		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType)
		{
		}
	}

	public static class JNINativeWrapper
	{
		public static Delegate CreateDelegate(Delegate dlg) => dlg;
	}

	public struct JValue
	{
		internal readonly IntPtr l;

		public JValue(IJavaObject value) => l = value == null ? IntPtr.Zero : value.Handle;
	}

	public static class JavaSet<T>
	{
		public static IntPtr ToLocalJniHandle(ICollection<T> items) => items == null ? IntPtr.Zero : JniHandles.Add(new HashSet<T>(items));
	}

	// Handles are the fake JVM's (Java.Interop.cs); class, global-ref and method-id calls are identity or no-ops.
	public static class JNIEnv
	{
		public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : JniHandles.Add(text);

		public static string GetString(IntPtr handle, JniHandleOwnership transfer)
		{
			var text = JniHandles.Get(handle) as string;
			if (transfer != JniHandleOwnership.DoNotTransfer)
				JniHandles.Release(handle);
			return text;
		}

		public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType)
		{
			var array = JniHandles.Get(handle) as Array;
			if (transfer != JniHandleOwnership.DoNotTransfer)
				JniHandles.Release(handle);
			return array;
		}

		public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
		public static void DeleteLocalRef(IntPtr handle) => JniHandles.Release(handle);
		public static void DeleteGlobalRef(IntPtr handle) => JniHandles.Release(handle);
		public static IntPtr NewGlobalRef(IntPtr handle) => handle;
		public static IntPtr GetObjectClass(IntPtr handle) => handle;
		/// <summary>
		/// Always true here, unlike Android, which checks the object's class.
		/// </summary>
		public static bool IsInstanceOf(IntPtr handle, IntPtr classRef) => true;
		public static string GetClassNameFromInstance(IntPtr handle) => JniHandles.Get(handle)?.GetType().FullName;
		public static IntPtr GetMethodID(IntPtr classRef, string name, string signature) => new IntPtr(1);

		/// <summary>
		/// Empty here, unlike Android, which calls the Java method.
		/// </summary>
		public static unsafe void CallVoidMethod(IntPtr handle, IntPtr methodId, JValue* args)
		{
		}
	}
}
