// Stand-in for Java.Lang: Object is a managed peer holding a handle of the fake JVM (Java.Interop.cs), with
// Xamarin's conversions (an int becomes an Integer, any object casts to its string); Throwable and
// Exception are .NET exceptions that are Java objects too; Class (the Java name of a peer), String,
// Integer, StringBuilder, Runnable and the runtime exceptions the platform throws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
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
		public Class Class => Class.Of(GetType());
		protected virtual IntPtr ThresholdClass => members.JniPeerType.PeerReference.Handle;
		protected virtual Type ThresholdType => typeof(Object);

		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero)
				JniHandles.Set(value, this);
		}

		/// <summary>
		/// Only finds a peer already in the fake handle table, so an unknown handle, or one whose
		/// peer is not a T, gives null. Xamarin's GetObject instead makes a new managed wrapper of
		/// type T for a Java object that has no peer yet.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JniHandles.Get(handle) as T;

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => GetObject<T>(handle, transfer);

		public static implicit operator Object(int value) => new Integer(value);
		public static explicit operator string(Object value) => value?.ToString();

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

	// Name is the Java name of a managed peer type: its [Register] or component Name when given, else
	// "crc64<hash of the namespace>.<Name>" in Xamarin's form.
	public sealed class Class : Object
	{
		static readonly Dictionary<Type, Class> classes = new Dictionary<Type, Class>();

		Class(string name) => Name = name;

		public string Name { get; }

		internal static Class Of(Type type)
		{
			lock (classes)
			{
				if (!classes.TryGetValue(type, out var found))
					classes[type] = found = new Class(JavaName(type));
				return found;
			}
		}

		static string JavaName(Type type)
		{
			string given = type.GetCustomAttribute<RegisterAttribute>(false)?.Name
				?? type.GetCustomAttribute<Android.App.ServiceAttribute>(false)?.Name;
			if (given != null)
				return given.Replace('/', '.');
			ulong hash = 14695981039346656037UL;
			foreach (char c in (type.Namespace ?? "") + ":" + type.Assembly.GetName().Name)
				hash = (hash ^ c) * 1099511628211UL;
			return $"crc64{hash:x16}.{type.Name}";
		}

		public override string ToString() => "class " + Name;

		public static Class FromType(Type type) => Of(type);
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

		/// <summary>
		/// Does nothing in this stub, unlike Java's printStackTrace, which writes the exception and
		/// its stack trace to standard error.
		/// </summary>
		public void PrintStackTrace()
		{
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

	public class RuntimeException : Exception
	{
		public RuntimeException()
		{
		}

		public RuntimeException(string message) : base(message)
		{
		}
	}

	public class NullPointerException : RuntimeException
	{
		public NullPointerException(string message) : base(message)
		{
		}
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException(string message) : base(message)
		{
		}
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException(string message) : base(message)
		{
		}
	}

	public class IndexOutOfBoundsException : RuntimeException
	{
		public IndexOutOfBoundsException(string message) : base(message)
		{
		}
	}

	public class UnsupportedOperationException : RuntimeException
	{
		public UnsupportedOperationException(string message) : base(message)
		{
		}
	}

	public class InvalidCastException : RuntimeException
	{
		public InvalidCastException(string message) : base(message)
		{
		}
	}

	public class ClassCastException : RuntimeException
	{
		public ClassCastException(string message) : base(message)
		{
		}
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		char CharAt(int index);
		int Length();
		string ToString();
	}

	public sealed class String : Object, ICharSequence
	{
		readonly string value;

		public String(string value) => this.value = value ?? "";

		public char CharAt(int index) => value[index];
		public int Length() => value.Length;
		public override string ToString() => value;
		public IEnumerator<char> GetEnumerator() => value.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	// Equal when the values are (payloads compare this way).
	public sealed class Integer : Object
	{
		readonly int value;

		public Integer(int value) => this.value = value;

		public override bool Equals(object obj) => obj is Integer other && other.value == value;
		public override int GetHashCode() => value;
		public override string ToString() => value.ToString(global::System.Globalization.CultureInfo.InvariantCulture);
	}

	public sealed class StringBuilder : Object
	{
		readonly global::System.Text.StringBuilder text = new global::System.Text.StringBuilder();

		// Null is appended as "null", as Java does.
		public StringBuilder Append(string str)
		{
			text.Append(str ?? "null");
			return this;
		}

		public override string ToString() => text.ToString();
	}

	public interface IRunnable : IJavaObject
	{
		void Run();
	}

	public sealed class Runnable : Object, IRunnable
	{
		readonly Action handler;

		public Runnable(Action handler) => this.handler = handler;

		public void Run() => handler?.Invoke();
	}
}
