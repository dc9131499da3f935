// Stand-in for Java.Lang: Object is a managed peer holding a handle of the fake JVM (Java.Interop.cs);
// Throwable and Exception are .NET exceptions that are Java objects too.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public class Object : IJavaObject, IJavaPeerable, IDisposable
	{
		static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));
		IntPtr handle;

		// A new object gets its own handle, so it can travel through JNI arguments.
		public Object() => handle = JniHandles.Add(this);

		// IntPtr.Zero leaves Handle 0: the binding's constructors then create the instance themselves.
		public Object(IntPtr handle, JniHandleOwnership transfer) => SetHandle(handle, transfer);
		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference(handle);
		public virtual JniPeerMembers JniPeerMembers => members;
		protected virtual IntPtr ThresholdClass => members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => typeof(Object);

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero)
				JniHandles.Set(value, this);
		}

		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniHandles.Get(handle) as T;

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T>(handle, transfer);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (handle != IntPtr.Zero)
				JniHandles.Remove(handle);
			handle = IntPtr.Zero;
		}
	}

	public abstract class Enum : Object
	{
		protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}

	public class Throwable : global::System.Exception, IJavaObject, IJavaPeerable, Java.IO.ISerializable
	{
		static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Throwable", typeof(Throwable));
		IntPtr handle;

		public Throwable() => handle = JniHandles.Add(this);

		public Throwable(string message) : base(message)
		{
			handle = JniHandles.Add(this);
		}

		public IntPtr Handle => handle;
		public JniObjectReference PeerReference => new JniObjectReference(handle);
		public virtual JniPeerMembers JniPeerMembers => members;

		public void Dispose()
		{
			if (handle != IntPtr.Zero)
				JniHandles.Remove(handle);
			handle = IntPtr.Zero;
		}
	}

	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception(string message) : base(message)
		{
		}
	}
}
