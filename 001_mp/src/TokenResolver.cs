/*
 * Binds a delegate field at run time. ResolveMember unmasks a type token and a method token,
 * resolves both in the manifest module, and stores a delegate to the method in the type's first
 * static field.
 */
using System;
using System.Reflection;

internal class TokenResolver : Object
{
    private static System.Reflection.Module module;

    static TokenResolver() { module = Assembly.GetExecutingAssembly().ManifestModule; }
    public static void ResolveMember(Int32 typeToken, Int32 methodToken)
    {
        typeToken ^= 33669515;
        methodToken ^= 1824713839;

        Type delegateType = module.ResolveType(typeToken);
        MethodInfo method = (MethodInfo)module.ResolveMethod(methodToken);
        FieldInfo field = delegateType.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)[0];
        // CreateDelegate throws ArgumentException when the method's signature does not fit
        // delegateType.
        Delegate target = Delegate.CreateDelegate(delegateType, method);
        field.SetValue(null, target);
    }
}
