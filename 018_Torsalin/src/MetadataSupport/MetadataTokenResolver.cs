using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Reflection;
namespace MetadataSupport;

internal partial class MetadataTokenResolver
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle ResolveTypeHandle(int token)
    {
        // Tokens are resolved only against this class's own module, so a token from another module
        // will not resolve here.
        return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeFieldHandle ResolveFieldHandle(int token)
    {
        return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public MetadataTokenResolver()
    {
        d6Pkwh1GfZrHNpdn5Y3I(this);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static MetadataTokenResolver()
    {
        // Uses the first module of this assembly; every token lookup above depends on this handle
        // being set first.
        moduleHandle = GetModuleHandle(((object[])GetModules(GetTypeFromHandle(typeof(MetadataTokenResolver).TypeHandle).Assembly))[0]);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool ReturnTrue()
    {
        return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool ReturnFalse()
    {
        return false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetModules(object assembly)
    {
        return ((Assembly)assembly).GetModules();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static ModuleHandle GetModuleHandle(object module)
    {
        return ((Module)module).ModuleHandle;
    }

    internal static ModuleHandle moduleHandle;
}
