using System;
using System.Linq;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Reflection;
namespace AssemblyLoading;

using e9CfQtWSpHKQRefoYV;
internal partial class EmbeddedAssemblyResolver
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void Register()
    {
        // Keeps the handler from being added twice, since AssemblyResolve would call each
        // subscription separately.
        if (!EmbeddedAssemblyResolver.registered)
        {
            EmbeddedAssemblyResolver.registered = true;
            AppDomain domain = (AppDomain)EmbeddedAssemblyResolver.GetCurrentDomain();
            // AssemblyResolve fires only after normal probing fails, so this only handles names
            // the runtime could not find itself.
            EmbeddedAssemblyResolver.AddResolveHandler(domain, new ResolveEventHandler(EmbeddedAssemblyResolver.OnAssemblyResolve));
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly OnAssemblyResolve(object sender, object args)
    {
        // Handles an assembly name the runtime could not find. It returns a cached result, then an
        // already loaded assembly with the same short name, then an embedded resource. It returns
        // null when none of these match.
        Hashtable cache = default(Hashtable);
        bool lockTaken = false;
        try
        {
            object syncRoot = EmbeddedAssemblyResolver.loadedAssemblies;
            cache = (Hashtable)syncRoot;
            // One lock covers the lookup, the load and the cache insert, so two threads cannot
            // both load and add the same name.
            Monitor.Enter(syncRoot, ref lockTaken);
            string requestedName = (string)EmbeddedAssemblyResolver.TrimText(EmbeddedAssemblyResolver.GetRequestedName(args));
            // The cache key is the full requested name, so requests that differ only in version or
            // culture get separate entries.
            object cached = EmbeddedAssemblyResolver.GetCacheEntry(EmbeddedAssemblyResolver.loadedAssemblies, requestedName);
            if (cached == null)
            {
                try
                {
                    string shortName = (string)EmbeddedAssemblyResolver.GetShortName(requestedName);
                    Assembly[] domainAssemblies = (Assembly[])EmbeddedAssemblyResolver.GetDomainAssemblies(EmbeddedAssemblyResolver.GetCurrentDomain());
                    foreach (Assembly loaded in domainAssemblies)
                    {
                        if (EmbeddedAssemblyResolver.TextEquals(EmbeddedAssemblyResolver.ToUpperText(EmbeddedAssemblyResolver.GetNameOf(EmbeddedAssemblyResolver.GetAssemblyName(loaded))), EmbeddedAssemblyResolver.ToUpperText(shortName)))
                        {
                            return loaded;
                        }
                    }
                }
                catch
                {
                }
            }
            if (cached == null)
            {
                try
                {
                    EmbeddedAssemblyResolver.SetUseMachineKeyStore(true);
                    string baseName = (string)EmbeddedAssemblyResolver.GetShortName(requestedName);
                    // The resource name is built from the short name's UTF-16 bytes, run through
                    // TransformNameBytes and Base64 encoded, after a fixed prefix. Changing any
                    // step means the embedded resources can no longer be found.
                    byte[] nameBytes = (byte[])EmbeddedAssemblyResolver.GetTextBytes(EmbeddedAssemblyResolver.GetUnicodeEncoding(), baseName);
                    string resourceName = (string)EmbeddedAssemblyResolver.ConcatText(e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(80692), EmbeddedAssemblyResolver.ToBase64(EmbeddedAssemblyResolver.TransformNameBytes(nameBytes)));
                    Stream resource = (Stream)EmbeddedAssemblyResolver.GetResourceStream(EmbeddedAssemblyResolver.GetTypeFromHandle(EmbeddedAssemblyResolver.ResolveTypeHandle(33555251)).Assembly, resourceName);
                    if (resource != null)
                    {
                        try
                        {
                            // Reads the whole resource into memory, because Assembly.Load(byte[])
                            // needs the full image.
                            BinaryReader reader = new BinaryReader(resource);
                            EmbeddedAssemblyResolver.SetStreamPosition(EmbeddedAssemblyResolver.GetBaseStream(reader), 0L);
                            byte[] data = new byte[EmbeddedAssemblyResolver.GetStreamLength(resource)];
                            EmbeddedAssemblyResolver.ReadBytes(reader, data, 0, data.Length);
                            EmbeddedAssemblyResolver.CloseReader(reader);
                            bool loadFromFile = false;
                            Assembly assembly = null;
                            try
                            {
                                assembly = (Assembly)EmbeddedAssemblyResolver.LoadFromBytes(data);
                            }
                            catch (FileLoadException)
                            {
                                loadFromFile = true;
                            }
                            catch (BadImageFormatException)
                            {
                                loadFromFile = true;
                            }
                            if (loadFromFile)
                            {
                                string folder = (string)EmbeddedAssemblyResolver.CombinePath(EmbeddedAssemblyResolver.GetTempFolder(), resourceName);
                                string filePath = (string)EmbeddedAssemblyResolver.CombinePath(folder, EmbeddedAssemblyResolver.ConcatText(baseName, e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(80724)));
                                // An existing file is reused only when its content equals the
                                // resource bytes; otherwise it is rewritten.
                                if (!EmbeddedAssemblyResolver.FileExists(filePath) || !File.ReadAllBytes(filePath).SequenceEqual(data))
                                {
                                    EmbeddedAssemblyResolver.CreateDirectory(EmbeddedAssemblyResolver.GetDirectoryName(filePath));
                                    FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                                    EmbeddedAssemblyResolver.WriteBytes(file, data, 0, data.Length);
                                    EmbeddedAssemblyResolver.CloseStream(file);
                                }
                                // Both paths cache the result, so a later request for the same
                                // full name returns it without reading the resource again.
                                assembly = (Assembly)EmbeddedAssemblyResolver.LoadFromFile(filePath);
                                EmbeddedAssemblyResolver.AddCacheEntry(EmbeddedAssemblyResolver.loadedAssemblies, requestedName, assembly);
                            }
                            else
                            {
                                EmbeddedAssemblyResolver.AddCacheEntry(EmbeddedAssemblyResolver.loadedAssemblies, requestedName, assembly);
                            }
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
                // Reached when no resource exists for the name, or an error is ignored. A null
                // result is not cached, so the next request tries again.
                return null;
            }
            return (Assembly)cached;
        }
        finally
        {
            // Releases the lock only if Monitor.Enter actually took it, so an exception before the
            // lock was taken does not cause a second error here.
            if (lockTaken)
            {
                EmbeddedAssemblyResolver.ExitLock(cache);
            }
        }
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static string StripAssemblyQualifiers(object fullName)
    {
        string name = (string)EmbeddedAssemblyResolver.TrimText(fullName);
        int commaIndex = EmbeddedAssemblyResolver.IndexOfChar(name, ',');
        if (commaIndex >= 0)
        {
            name = (string)EmbeddedAssemblyResolver.SubstringOf(name, 0, commaIndex);
        }
        return name;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    public EmbeddedAssemblyResolver()
    {
        tiabpp1y6440cyQ3Uina(this);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static EmbeddedAssemblyResolver()
    {
        e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
        // The cache is created here, before Register can add the handler that reads it.
        EmbeddedAssemblyResolver.loadedAssemblies = new Hashtable();
        EmbeddedAssemblyResolver.registered = false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCurrentDomain()
    {
        return AppDomain.CurrentDomain;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddResolveHandler(object domain, object handler)
    {
        ((AppDomain)domain).AssemblyResolve += (ResolveEventHandler)handler;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetRequestedName(object args)
    {
        return ((ResolveEventArgs)args).Name;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object TrimText(object text)
    {
        return ((string)text).Trim();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetCacheEntry(object cache, object key)
    {
        return ((Hashtable)cache)[key];
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetShortName(object fullName)
    {
        return EmbeddedAssemblyResolver.StripAssemblyQualifiers(fullName);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDomainAssemblies(object domain)
    {
        return ((AppDomain)domain).GetAssemblies();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetAssemblyName(object assembly)
    {
        return ((Assembly)assembly).GetName();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetNameOf(object assemblyName)
    {
        return ((AssemblyName)assemblyName).Name;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToUpperText(object text)
    {
        return ((string)text).ToUpper();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool TextEquals(object left, object right)
    {
        return (string)left == (string)right;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetUseMachineKeyStore(bool value)
    {
        // A process-wide setting; it stays set for the rest of the process once any resource
        // lookup starts.
        RSACryptoServiceProvider.UseMachineKeyStore = value;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetUnicodeEncoding()
    {
        return Encoding.Unicode;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTextBytes(object encoding, object text)
    {
        return ((Encoding)encoding).GetBytes((string)text);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object TransformNameBytes(object bytes)
    {
        return e8Q9fCe5Zu4VSjVMpx.eY2CUcfS3(bytes);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ToBase64(object bytes)
    {
        return Convert.ToBase64String((byte[])bytes);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object ConcatText(object first, object second)
    {
        return string.Concat((string)first, (string)second);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static RuntimeTypeHandle ResolveTypeHandle(int token)
    {
        return MetadataSupport.MetadataTokenResolver.ResolveTypeHandle(token);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetResourceStream(object assembly, object name)
    {
        return ((Assembly)assembly).GetManifestResourceStream((string)name);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetBaseStream(object reader)
    {
        return ((BinaryReader)reader).BaseStream;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void SetStreamPosition(object stream, long position)
    {
        ((Stream)stream).Position = position;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long GetStreamLength(object stream)
    {
        return ((Stream)stream).Length;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int ReadBytes(object reader, object buffer, int offset, int count)
    {
        return ((BinaryReader)reader).Read((byte[])buffer, offset, count);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void CloseReader(object reader)
    {
        ((BinaryReader)reader).Close();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadFromBytes(object data)
    {
        return Assembly.Load((byte[])data);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetTempFolder()
    {
        return Path.GetTempPath();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CombinePath(object first, object second)
    {
        return Path.Combine((string)first, (string)second);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static bool FileExists(object path)
    {
        return File.Exists((string)path);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object GetDirectoryName(object path)
    {
        return Path.GetDirectoryName((string)path);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object CreateDirectory(object path)
    {
        return Directory.CreateDirectory((string)path);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void WriteBytes(object stream, object buffer, int offset, int count)
    {
        ((Stream)stream).Write((byte[])buffer, offset, count);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void CloseStream(object stream)
    {
        ((Stream)stream).Close();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object LoadFromFile(object path)
    {
        return Assembly.LoadFile((string)path);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void AddCacheEntry(object cache, object key, object value)
    {
        ((Hashtable)cache).Add(key, value);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ExitLock(object syncRoot)
    {
        Monitor.Exit(syncRoot);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static int IndexOfChar(object text, char value)
    {
        return ((string)text).IndexOf(value);
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static object SubstringOf(object text, int start, int length)
    {
        return ((string)text).Substring(start, length);
    }

    private static object loadedAssemblies;
    private static bool registered;
}
