// Stand-in for Java.Interop: the binding's JNI calls go to a fake JVM. It keeps a handle table
// (handle -> managed peer, string, array or set) and, per object, the values of its JNI members
// by name, so builder calls and getters agree. No Java runs anywhere.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.Runtime;

namespace Java.Interop
{
	public interface IJavaPeerable
	{
		JniPeerMembers JniPeerMembers { get; }
		JniObjectReference PeerReference { get; }
	}

	public struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle) => Handle = handle;

		public IntPtr Handle { get; }
	}

	public struct JniArgumentValue
	{
		internal readonly IntPtr l;
		internal readonly int i;
		internal readonly bool z;

		public JniArgumentValue(IntPtr value) => l = value;
		public JniArgumentValue(bool value) => z = value;
		public JniArgumentValue(int value) => i = value;
	}

	public static class JavaObjectExtensions
	{
		public static TResult JavaCast<TResult>(IJavaObject instance) where TResult : class, IJavaObject
		{
			if (instance == null)
				return null;
			return instance as TResult ?? throw new InvalidCastException($"Unable to convert instance of type '{instance.GetType()}' to type '{typeof(TResult)}'.");
		}
	}

	// What a test uses: Set seeds a member's value on a peer (e.g. Set(result, "getPaymentMethodNonce", nonce)),
	// Get reads what a builder call stored (e.g. Get(request, "amount")), Hook gives a member of a Java
	// class its own answer (self is null for static members; args are the decoded arguments).
	public static class JniPeerValues
	{
		static readonly ConditionalWeakTable<IJavaPeerable, Dictionary<string, object>> values = new ConditionalWeakTable<IJavaPeerable, Dictionary<string, object>>();
		static readonly Dictionary<string, Func<IJavaPeerable, object[], object>> hooks = new Dictionary<string, Func<IJavaPeerable, object[], object>>();

		public static void Set(IJavaPeerable peer, string member, object value)
		{
			var map = values.GetValue(peer, _ => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
			lock (map)
				map[member] = value;
		}

		public static object Get(IJavaPeerable peer, string member) => TryGet(peer, member, out var value) ? value : null;

		public static void Hook(string jniType, string member, Func<IJavaPeerable, object[], object> answer)
		{
			lock (hooks)
				hooks[jniType + "|" + member] = answer;
		}

		internal static bool TryHook(string jniType, string member, out Func<IJavaPeerable, object[], object> answer)
		{
			lock (hooks)
				return hooks.TryGetValue(jniType + "|" + member, out answer);
		}

		// Member names match ignoring case, so getPayPalRequest finds what paypalRequest stored.
		internal static bool TryGet(IJavaPeerable peer, string member, out object value)
		{
			value = null;
			if (peer == null || !values.TryGetValue(peer, out var map))
				return false;
			lock (map)
				return map.TryGetValue(member, out value);
		}
	}

	// The fake JVM's handle table. Peers are held weakly (their own references keep them); strings,
	// arrays and sets are held until their local reference is released.
	internal static class JniHandles
	{
		static readonly Dictionary<IntPtr, object> table = new Dictionary<IntPtr, object>();
		static long next = 0x1000;

		public static IntPtr Reserve() => new IntPtr(Interlocked.Increment(ref next));

		public static IntPtr Add(object value)
		{
			var handle = Reserve();
			Set(handle, value);
			return handle;
		}

		public static void Set(IntPtr handle, object value)
		{
			lock (table)
			{
				table[handle] = value is IJavaObject ? new WeakReference(value) : value;
				if ((long)handle % 4096 == 0)
				{
					foreach (var dead in table.Where(p => p.Value is WeakReference w && !w.IsAlive).Select(p => p.Key).ToList())
						table.Remove(dead);
				}
			}
		}

		public static object Get(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			lock (table)
			{
				table.TryGetValue(handle, out var value);
				return value is WeakReference weak ? weak.Target : value;
			}
		}

		// A local reference is freed: strings, arrays and sets go; peers stay until disposed.
		public static void Release(IntPtr handle)
		{
			lock (table)
			{
				if (table.TryGetValue(handle, out var value) && !(value is WeakReference))
					table.Remove(handle);
			}
		}

		public static void Remove(IntPtr handle)
		{
			lock (table)
				table.Remove(handle);
		}
	}

	public class JniPeerMembers
	{
		readonly Dictionary<string, object> constants = new Dictionary<string, object>();

		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType(jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods(this);
			StaticMethods = new JniStaticMethods(this);
			StaticFields = new JniStaticFields(this);
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniStaticFields StaticFields { get; }

		// Keeps the last result alive until the caller's GetObject has it, as a JNI local reference would.
		[ThreadStatic]
		static object lastResult;

		// One call: a builder (it returns its own class) stores its argument, or true, and returns self;
		// otherwise a value seeded under the member's name, a hook, or what the getter's builder stored.
		unsafe object Call(string encodedMember, IJavaPeerable self, JniArgumentValue* args)
		{
			int dot = encodedMember.IndexOf('.');
			string name = encodedMember.Substring(0, dot);
			string signature = encodedMember.Substring(dot + 1);
			var kinds = ParameterKinds(signature);
			var values = new object[kinds.Count];
			for (int n = 0; n < values.Length; n++)
				values[n] = kinds[n] == 'Z' ? args[n].z : kinds[n] == 'I' ? args[n].i : JniHandles.Get(args[n].l);

			if (self != null && signature.EndsWith(")L" + JniPeerTypeName + ";"))
			{
				JniPeerValues.Set(self, name, values.Length == 0 ? true : values[0]);
				return self;
			}
			if (self != null && JniPeerValues.TryGet(self, name, out var seeded))
				return seeded;
			if (JniPeerValues.TryHook(JniPeerTypeName, name, out var hook))
				return hook(self, values);
			string property = name.StartsWith("get") ? name.Substring(3) : name.StartsWith("is") ? name.Substring(2) : null;
			if (self != null && values.Length == 0 && property != null && JniPeerValues.TryGet(self, property, out var stored))
				return stored;
			return null;
		}

		static List<char> ParameterKinds(string signature)
		{
			var kinds = new List<char>();
			for (int n = 1; n < signature.Length && signature[n] != ')'; n++)
			{
				kinds.Add(signature[n]);
				while (signature[n] == '[')
					n++;
				if (signature[n] == 'L')
					n = signature.IndexOf(';', n);
			}
			return kinds;
		}

		static JniObjectReference Reference(object value)
		{
			lastResult = value;
			if (value == null)
				return new JniObjectReference(IntPtr.Zero);
			return new JniObjectReference(value is IJavaObject peer ? peer.Handle : JniHandles.Add(value));
		}

		// A Java enum constant: one peer per field, made through the class's (IntPtr, JniHandleOwnership) constructor.
		object Constant(string name)
		{
			lock (constants)
			{
				if (!constants.TryGetValue(name, out var constant))
				{
					constant = Activator.CreateInstance(ManagedPeerType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
						new object[] { JniHandles.Reserve(), JniHandleOwnership.DoNotTransfer }, null);
					constants[name] = constant;
				}
				return constant;
			}
		}

		public sealed class JniType
		{
			internal JniType(string name) => PeerReference = new JniObjectReference(JniHandles.Add(name));

			public JniObjectReference PeerReference { get; }
		}

		public sealed unsafe class JniInstanceMethods
		{
			readonly JniPeerMembers members;

			internal JniInstanceMethods(JniPeerMembers members) => this.members = members;

			public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) => new JniObjectReference(JniHandles.Reserve());

			public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
			{
			}

			public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Reference(members.Call(encodedMember, self, parameters));
			public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Reference(members.Call(encodedMember, self, parameters));
			public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => members.Call(encodedMember, self, parameters) is int value ? value : 0;
			public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => members.Call(encodedMember, self, parameters) is int value ? value : 0;
			public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => members.Call(encodedMember, self, parameters) is true;
			public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => members.Call(encodedMember, self, parameters);
		}

		public sealed unsafe class JniStaticMethods
		{
			readonly JniPeerMembers members;

			internal JniStaticMethods(JniPeerMembers members) => this.members = members;

			public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => Reference(members.Call(encodedMember, null, parameters));
			public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => members.Call(encodedMember, null, parameters);
		}

		public sealed class JniStaticFields
		{
			readonly JniPeerMembers members;

			internal JniStaticFields(JniPeerMembers members) => this.members = members;

			// A field of the class's own type is an enum constant; any other field (CREATOR...) is null.
			public JniObjectReference GetObjectValue(string encodedMember)
			{
				int dot = encodedMember.IndexOf('.');
				if (encodedMember.Substring(dot + 1) != "L" + members.JniPeerTypeName + ";")
					return new JniObjectReference(IntPtr.Zero);
				return Reference(members.Constant(encodedMember.Substring(0, dot)));
			}
		}
	}
}
