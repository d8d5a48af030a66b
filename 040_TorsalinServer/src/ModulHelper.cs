/*
 * Answers AppDomain assembly-resolve requests that the runtime could not satisfy itself.
 * ResolveAssemblies must run first, and its flag makes later calls return without adding a second
 * handler. Resolve holds a lock on the shared hashtable. It returns a cached result, else an
 * already-loaded assembly with the same short name, else one loaded from a manifest resource of
 * this assembly, and null when all of these fail.
 */
using System;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

namespace Torsalin.Server
{
  internal class ModulHelper
  {
    /// <summary>
    /// Maps the trimmed requested name to an assembly loaded from a resource; matches among
    /// already-loaded assemblies are not stored.
    /// </summary>
    private static Hashtable hashtable = new Hashtable();
    private static bool _AssemblyResolved = false;
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResolveAssemblies()
    {
      if (ModulHelper._AssemblyResolved)
        return;
      ModulHelper._AssemblyResolved = true;
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ModulHelper.Resolve);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly Resolve(object sender, ResolveEventArgs e)
    {
      lock (ModulHelper.hashtable)
      {
        string name = e.Name.Trim();
        object cached = ModulHelper.hashtable[name];
        if (cached != null)
          return (Assembly)cached;
        try
        {
          string shortName = ModulHelper.GetName(name);
          foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
          {
            if (assembly.GetName().Name.ToUpper() == shortName.ToUpper())
              return assembly;
          }
        }
        catch
        {
        }
        try
        {
          System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
          string shortName = ModulHelper.GetName(name);
          byte[] bytes = Encoding.Unicode.GetBytes(shortName);
          // The resource name is an underscore followed by the Base64 of what this call returns
          // for the UTF-16 bytes of the short name.
          string resourceName = "_" + Convert.ToBase64String(e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eY2CUcfS3(bytes));
          Stream manifestResourceStream = typeof(ModulHelper).Assembly.GetManifestResourceStream(resourceName);
          if (manifestResourceStream != null)
          {
            try
            {
              BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
              binaryReader.BaseStream.Position = 0L;
              // The whole resource is read into a single buffer sized to the stream length.
              byte[] buffer = new byte[manifestResourceStream.Length];
              binaryReader.Read(buffer, 0, buffer.Length);
              binaryReader.Close();
              bool loadFailed = false;
              Assembly assembly = null;
              try
              {
                assembly = Assembly.Load(buffer);
              }
              catch (System.IO.FileLoadException ex)
              {
                loadFailed = true;
              }
              catch (BadImageFormatException ex)
              {
                loadFailed = true;
              }
              // If loading from bytes fails with either exception above, the bytes go into a
              // per-resource folder under the temp path and are loaded from that file instead.
              if (loadFailed)
              {
                string directory = Path.Combine(Path.GetTempPath(), resourceName);
                string filePath = Path.Combine(directory, shortName + ".dll");
                // An existing file is reused only when its contents match the resource; otherwise
                // it is rewritten.
                if (!File.Exists(filePath) || !File.ReadAllBytes(filePath).SequenceEqual(buffer))
                {
                  Directory.CreateDirectory(directory);
                  FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                  fileStream.Write(buffer, 0, buffer.Length);
                  fileStream.Close();
                }
                assembly = Assembly.LoadFile(filePath);
                // The cache miss was checked under this same lock, so the key is absent and Add
                // meets no duplicate.
                ModulHelper.hashtable.Add(name, assembly);
              }
              else
                ModulHelper.hashtable.Add(name, assembly);
              return assembly;
            }
            catch
            {
            }
          }
        }
        catch
        {
        }
      }
      // Null tells the runtime that this handler found nothing; exceptions above are swallowed so
      // that control reaches here.
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string GetName(string name)
    {
      // Keeps only the text before the first comma; a name without a comma comes back just
      // trimmed.
      string result = name.Trim();
      int commaIndex = result.IndexOf(',');
      if (commaIndex >= 0)
        result = result.Substring(0, commaIndex);
      return result;
    }
  }
}
