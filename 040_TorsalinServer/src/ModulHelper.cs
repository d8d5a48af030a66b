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
    private static Hashtable hashtable = new Hashtable();
    private static bool _AssemblyResolved = false;
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ResolveAssemblies()
    {
      // The flag makes repeated calls subscribe the handler only once. The check is not locked.
      if (ModulHelper._AssemblyResolved)
        return;
      ModulHelper._AssemblyResolved = true;
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ModulHelper.Resolve);
    }

    /// <summary>
    /// Runs under a lock on the cache, so concurrent resolve requests for the same name load the
    /// resource at most once.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly Resolve(object sender, ResolveEventArgs e)
    {
      lock (ModulHelper.hashtable)
      {
        string name = e.Name.Trim();
        // Cache lookup uses the full trimmed request name, including version and culture, as the
        // key.
        object obj1 = ModulHelper.hashtable[name];
        if (obj1 != null)
          return (Assembly)obj1;
        try
        {
          // If any already-loaded assembly has the same short name, ignoring case, it is returned
          // whatever its version, and it is not cached.
          string str1 = ModulHelper.GetName(name);
          foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
          {
            if (assembly.GetName().Name.ToUpper() == str1.ToUpper())
              return assembly;
          }
        }
        catch
        {
        }
        // Failures in the embedded-resource path are swallowed, so the handler falls through to
        // null and the runtime reports the original load failure.
        try
        {
          System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = true;
          string name1 = ModulHelper.GetName(name);
          byte[] bytes = Encoding.Unicode.GetBytes(name1);
          // The resource name is an underscore plus the Base64 of a transform of the short name's
          // UTF-16 bytes. Embedded resources must be named the same way to be found.
          string str2 = "_" + Convert.ToBase64String(e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eY2CUcfS3(bytes));
          Stream manifestResourceStream = typeof(ModulHelper).Assembly.GetManifestResourceStream(str2);
          if (manifestResourceStream != null)
          {
            try
            {
              BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
              // Rewind so the whole resource is read even if the stream was positioned elsewhere.
              binaryReader.BaseStream.Position = 0L;
              byte[] buffer = new byte[manifestResourceStream.Length];
              binaryReader.Read(buffer, 0, buffer.Length);
              binaryReader.Close();
              bool flag = false;
              Assembly assembly = null;
              try
              {
                assembly = Assembly.Load(buffer);
              }
              catch (System.IO.FileLoadException ex)
              {
                // Some images cannot load from a byte array, for example mixed-mode ones. These
                // are written to disk and loaded from the file instead.
                flag = true;
              }
              catch (BadImageFormatException ex)
              {
                flag = true;
              }
              if (flag)
              {
                // Each resource gets its own temp folder named after the resource name, so files
                // with the same short name from different resources do not collide.
                string path1 = Path.Combine(Path.GetTempPath(), str2);
                string path2 = Path.Combine(path1, name1 + ".dll");
                // An existing file is reused only when its contents match the resource; otherwise
                // it is rewritten.
                if (!File.Exists(path2) || !File.ReadAllBytes(path2).SequenceEqual(buffer))
                {
                  Directory.CreateDirectory(path1);
                  FileStream fileStream = new FileStream(path2, FileMode.Create, FileAccess.Write);
                  fileStream.Write(buffer, 0, buffer.Length);
                  fileStream.Close();
                }
                assembly = Assembly.LoadFile(path2);
                // Hashtable.Add throws on a duplicate key. The lock and the cache check above
                // prevent a second add for the same name.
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
      // Returning null tells the runtime that this handler could not supply the assembly.
      return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string GetName(string name)
    {
      string str = name.Trim();
      int num = str.IndexOf(',');
      if (num >= 0)
        str = str.Substring(0, num);
      return str;
    }
  }
}
