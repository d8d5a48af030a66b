using System;
using System.Reflection;

namespace RuntimeMetadata
{
    internal partial class MetadataTokenResolver
    {
        /// <summary>
        /// Handle of the first module of this assembly; every token passed to this class is
        /// resolved against it.
        /// </summary>
        internal static ModuleHandle moduleHandle;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle GetFieldHandle(int token)
        {
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        /// <summary>
        /// Takes element [0] of GetModules, so tokens must belong to the assembly's first module.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MetadataTokenResolver()
        {
            moduleHandle = GetModuleHandle(((object[])GetModules(GetTypeFromHandle(typeof(MetadataTokenResolver).TypeHandle).Assembly))[0]);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MetadataTokenResolver()
        {
            TH6Ik8CJNp07YjhkVVQr(this);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue()
        {
            return true;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse()
        {
            return false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetModules(object assembly)
        {
            return ((Assembly)assembly).GetModules();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ModuleHandle GetModuleHandle(object module)
        {
            return ((Module)module).ModuleHandle;
        }
    }
}
