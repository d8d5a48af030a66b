/*
 * Turns metadata tokens into runtime type and field handles. All lookups resolve against the first
 * module of this assembly, whose handle the static constructor captures once.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Torsalin.Server
{
  // Получает дескрипторы типов и полей модуля по их токенам метаданных
  internal class ModuleTokenResolver
  {
    internal static ModuleHandle _ModuleHandle;

    static ModuleTokenResolver()
    {
      // Only module zero is used, so a token from any other module would not resolve here.
      _ModuleHandle = typeof(ModuleTokenResolver).Assembly.GetModules()[0].ModuleHandle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle GetTypeHandle(int token)
    {
      return _ModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeFieldHandle GetFieldHandle(int token)
    {
      return _ModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
    }
  }
}
