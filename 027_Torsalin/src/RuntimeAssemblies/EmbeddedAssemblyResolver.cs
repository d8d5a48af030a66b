using System;
using System.Collections;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace RuntimeAssemblies
{
    internal partial class EmbeddedAssemblyResolver
    {
        /// <summary>
        /// Cache of loaded assemblies keyed by the trimmed full name the runtime asked for. The
        /// same object is used as the lock in ResolveAssembly.
        /// </summary>
        private static object loadedAssemblies;
        private static bool isAttached;

        /// <summary>
        /// Hooks ResolveAssembly into the current AppDomain. The isAttached flag keeps repeated
        /// calls from adding the handler a second time.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Attach()
        {
            if (!isAttached)
            {
                isAttached = true;
                AppDomain domain = (AppDomain)GetCurrentDomain();
                AddAssemblyResolveHandler(domain, new ResolveEventHandler(ResolveAssembly));
            }
        }

        /// <summary>
        /// AssemblyResolve handler. It looks in the cache first, then among assemblies already
        /// loaded in the domain, and last in a manifest resource of this assembly. Returning null
        /// leaves the runtime's load failure in place.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Assembly ResolveAssembly(object sender, object args)
        {
            Hashtable lockedTable = default(Hashtable);
            bool lockTaken = false;
            try
            {
                // The table is captured before Monitor.Enter so the finally block exits the same
                // object it entered.
                lockedTable = (Hashtable)loadedAssemblies;
                Monitor.Enter(loadedAssemblies, ref lockTaken);
                string requestedName = (string)GetRequestedName(args);
                requestedName = (string)TrimString(requestedName);
                object cached = GetTableItem(loadedAssemblies, requestedName);
                if (cached == null)
                {
                    try
                    {
                        // Only the short name is compared here, so an assembly already loaded
                        // under any version or key satisfies the request. A hit found this way is
                        // returned without being added to the cache.
                        string shortName = (string)GetShortNameOf(requestedName);
                        Assembly[] assemblies = (Assembly[])GetDomainAssemblies(GetCurrentDomain());

                        foreach (Assembly assembly in assemblies)
                        {
                            // Both sides are upper-cased, so the match ignores case.
                            if (StringsEqual(ToUpperString(GetNameOf(GetAssemblyName(assembly))), ToUpperString(shortName)))
                            {
                                return assembly;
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
                        // This is a process-wide setting on RSACryptoServiceProvider, and it stays
                        // in effect after this method returns.
                        SetUseMachineKeyStore(true);
                        string assemblyShortName = (string)GetShortNameOf(requestedName);
                        // The short name is hashed as UTF-16 bytes, so the resource name depends
                        // on the exact characters of the short name, including case.
                        byte[] nameBytes = (byte[])GetEncodedBytes(GetUnicodeEncoding(), assemblyShortName);
                        // Resource name is a fixed prefix followed by the Base64 text of the hash
                        // of the short name.
                        string resourceName = (string)ConcatStrings(e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(83606), ToBase64(ComputeHash(nameBytes)));
                        // The resource is looked up in the assembly that contains the type
                        // resolved from this metadata token.
                        Stream resourceStream = (Stream)GetResourceStream(GetTypeFromHandle(GetTypeHandle(33555211)).Assembly, resourceName);

                        // No matching resource means this assembly cannot supply the request, and
                        // null is returned.
                        if (resourceStream != null)
                        {
                            try
                            {
                                BinaryReader reader = new BinaryReader(resourceStream);
                                // Rewinds the stream so the buffer sized from Length is filled
                                // from the first byte.
                                SetPosition(GetBaseStream(reader), 0L);
                                byte[] rawAssembly = new byte[GetLength(resourceStream)];
                                ReadBytes(reader, rawAssembly, 0, rawAssembly.Length);
                                CloseReader(reader);
                                bool loadFailed = false;
                                Assembly loaded = null;

                                // An in-memory load is tried first. Only FileLoadException and
                                // BadImageFormatException switch to the on-disk path; any other
                                // exception reaches the outer catch and the method returns null.
                                try
                                {
                                    loaded = (Assembly)LoadFromBytes(rawAssembly);
                                }
                                catch (FileLoadException)
                                {
                                    loadFailed = true;
                                }
                                catch (BadImageFormatException)
                                {
                                    loadFailed = true;
                                }

                                if (loadFailed)
                                {
                                    // The fallback file goes under the temp folder, in a directory
                                    // named after the resource name.
                                    string tempDirectory = (string)CombinePath(GetTempPath(), resourceName);
                                    string tempFile = (string)CombinePath(tempDirectory, ConcatStrings(assemblyShortName, e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(83638)));

                                    // A file left by an earlier run is reused only when its
                                    // content equals the resource; otherwise it is rewritten.
                                    if (!FileExists(tempFile) || !System.Linq.Enumerable.SequenceEqual(File.ReadAllBytes(tempFile), rawAssembly))
                                    {
                                        CreateDirectory(GetDirectoryName(tempFile));
                                        FileStream output = new FileStream(tempFile, FileMode.Create, FileAccess.Write);
                                        WriteBytes(output, rawAssembly, 0, rawAssembly.Length);
                                        CloseStream(output);
                                    }

                                    loaded = (Assembly)LoadFromFile(tempFile);
                                    // Hashtable.Add throws on a duplicate key. This point is
                                    // reached only when the lookup found no entry, and it runs
                                    // under the lock.
                                    AddTableItem(loadedAssemblies, requestedName, loaded);
                                }
                                else
                                {
                                    AddTableItem(loadedAssemblies, requestedName, loaded);
                                }

                                return loaded;
                            }
                            catch
                            {
                            }
                        }

                        // Reached when the resource is missing or reading or loading it threw;
                        // null lets the runtime report the original failure.
                        return null;
                    }
                    catch
                    {
                        return null;
                    }
                }
                else
                {
                    return (Assembly)cached;
                }
            }
            finally
            {
                // Exits the lock only when Enter succeeded, so an exception thrown before the lock
                // was taken does not cause a bad Exit.
                if (lockTaken)
                {
                    ExitMonitor(lockedTable);
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetShortName(object fullName)
        {
            string name = (string)TrimString(fullName);
            int commaIndex = IndexOfChar(name, ',');
            if (commaIndex >= 0)
            {
                name = (string)SubstringOf(name, 0, commaIndex);
            }

            return name;
        }

        /// <summary>
        /// The cache table is created here, before any call to Attach can register the handler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static EmbeddedAssemblyResolver()
        {
            e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
            loadedAssemblies = new Hashtable();
            isAttached = false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EmbeddedAssemblyResolver()
        {
            hFSa64C3LOTlmCktOXY1(this);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain()
        {
            return AppDomain.CurrentDomain;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddAssemblyResolveHandler(object domain, object handler)
        {
            ((AppDomain)domain).AssemblyResolve += (ResolveEventHandler)handler;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRequestedName(object args)
        {
            return ((ResolveEventArgs)args).Name;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimString(object value)
        {
            return ((string)value).Trim();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableItem(object table, object key)
        {
            return ((Hashtable)table)[key];
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetShortNameOf(object fullName)
        {
            return GetShortName(fullName);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDomainAssemblies(object domain)
        {
            return ((AppDomain)domain).GetAssemblies();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assembly)
        {
            return ((Assembly)assembly).GetName();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNameOf(object assemblyName)
        {
            return ((AssemblyName)assemblyName).Name;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperString(object value)
        {
            return ((string)value).ToUpper();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringsEqual(object left, object right)
        {
            return (string)left == (string)right;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseMachineKeyStore(bool value)
        {
            RSACryptoServiceProvider.UseMachineKeyStore = value;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding()
        {
            return Encoding.Unicode;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object value)
        {
            return ((Encoding)encoding).GetBytes((string)value);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ComputeHash(object data)
        {
            return e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eY2CUcfS3(data);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToBase64(object data)
        {
            return Convert.ToBase64String((byte[])data);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return (string)first + (string)second;
        }

        /// <summary>
        /// The token is resolved against the module held by MetadataTokenResolver.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandle(int token)
        {
            return RuntimeMetadata.MetadataTokenResolver.GetTypeHandle(token);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
        {
            return Type.GetTypeFromHandle(handle);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceStream(object assembly, object resourceName)
        {
            return ((Assembly)assembly).GetManifestResourceStream((string)resourceName);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object reader)
        {
            return ((BinaryReader)reader).BaseStream;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPosition(object stream, long position)
        {
            ((Stream)stream).Position = position;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetLength(object stream)
        {
            return ((Stream)stream).Length;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadBytes(object reader, object buffer, int offset, int count)
        {
            return ((BinaryReader)reader).Read((byte[])buffer, offset, count);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader)
        {
            ((BinaryReader)reader).Close();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadFromBytes(object rawAssembly)
        {
            return Assembly.Load((byte[])rawAssembly);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTempPath()
        {
            return Path.GetTempPath();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePath(object first, object second)
        {
            return Path.Combine((string)first, (string)second);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path)
        {
            return File.Exists((string)path);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path)
        {
            return Path.GetDirectoryName((string)path);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path)
        {
            return Directory.CreateDirectory((string)path);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object stream, object buffer, int offset, int count)
        {
            ((Stream)stream).Write((byte[])buffer, offset, count);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream)
        {
            ((Stream)stream).Close();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadFromFile(object path)
        {
            return Assembly.LoadFile((string)path);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTableItem(object table, object key, object value)
        {
            ((Hashtable)table).Add(key, value);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ExitMonitor(object lockObject)
        {
            Monitor.Exit(lockObject);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfChar(object value, char character)
        {
            return ((string)value).IndexOf(character);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object value, int startIndex, int length)
        {
            return ((string)value).Substring(startIndex, length);
        }
    }
}
