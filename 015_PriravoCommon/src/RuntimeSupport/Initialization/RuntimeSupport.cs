/*
 * Provides internal runtime helpers: a metadata-token resolver bound to the first module of its
 * own assembly, and an assembly resolver that answers the AppDomain AssemblyResolve event. When
 * the runtime cannot find an assembly, OnAssemblyResolve first checks its name cache. Next it
 * scans the already loaded assemblies by short name. Last it looks for a manifest resource whose
 * name is built from the short name; those bytes are loaded in memory or, if that load is
 * rejected, written under the temp folder and loaded from there. Register must run before the
 * handler can be called. Most helpers are one-line wrappers over framework calls that take and
 * return object.
 */
using System;
using System.Text;
using System.Collections;
namespace RuntimeSupport.Initialization {
    internal partial class RuntimeInitializer {
        
        
        private static bool initialized;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Initialize() {
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RuntimeInitializer() {
            
            ecASKdQMgMVpGTMsd39(this);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static RuntimeInitializer() {
            e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
        }
    }
}
namespace RuntimeSupport.Metadata {
    
    internal partial class MetadataTokenResolver {
        
        
        /// <summary>
        /// Set once in the static constructor; both Resolve methods look up metadata tokens against
        /// this module.
        /// </summary>
        internal static System.ModuleHandle moduleHandle;
        
        /// <summary>
        /// Turns a metadata token into a type handle. This relies on moduleHandle, which the static
        /// constructor sets before any static member of this class can run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeTypeHandle ResolveTypeHandle(int token) {
            
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }
        
        /// <summary>
        /// Same as ResolveTypeHandle, but returns a field handle for a field token.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeFieldHandle ResolveFieldHandle(int token) {
            
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MetadataTokenResolver() {
            
            iEa4SXQOTppFvgmvck6(this);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static MetadataTokenResolver() {
            
            // Follows this class's Type to its Assembly, takes element 0 of GetModules(), and
            // keeps that module's ModuleHandle. A token that lives in another module of a
            // multi-module assembly cannot be resolved through it.
            moduleHandle = GetModuleHandle(((object[])(GetModules(GetTypeFromHandle(typeof(MetadataTokenResolver).TypeHandle).Assembly)))[0]);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() {
            
            return true;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() {
            
            return false;
        }
        
        /// <summary>
        /// Converts a RuntimeTypeHandle back into a Type object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle) {
            
            return System.Type.GetTypeFromHandle(handle);
        }
        
        /// <summary>
        /// Returns the assembly's modules as object, so callers must cast the result to object[] or
        /// Module[].
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetModules(object assembly) {
            
            return ((System.Reflection.Assembly)(assembly)).GetModules();
        }
        
        /// <summary>
        /// Reads the ModuleHandle of a module that is passed in as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.ModuleHandle GetModuleHandle(object module) {
            
            return ((System.Reflection.Module)(module)).ModuleHandle;
        }
    }
}
namespace RuntimeSupport.Resolution {
    
    internal partial class EmbeddedAssemblyResolver {
        
        
        /// <summary>
        /// A Hashtable kept behind an object-typed field. It maps the trimmed requested name to the
        /// loaded Assembly, and OnAssemblyResolve also uses it as its lock object.
        /// </summary>
        private static object resolvedAssemblies;
        
        /// <summary>
        /// Stays true after the first Register call.
        /// </summary>
        private static bool isRegistered;
        
        /// <summary>
        /// Subscribes OnAssemblyResolve to the current AppDomain's AssemblyResolve event.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void Register() {
            
            // Later calls see the flag set and do nothing, so sequential calls add the handler
            // only once.
            if (!isRegistered) {
                
                isRegistered = true;
                System.AppDomain domain = ((System.AppDomain)(GetCurrentDomain()));
                AddAssemblyResolveHandler(domain, new System.ResolveEventHandler(OnAssemblyResolve));
            }
        }
        
        /// <summary>
        /// Returns the Assembly that the runtime asked for, or null if none could be found. For a
        /// null result, the runtime treats the request as unresolved. The whole search runs under
        /// the cache lock, so concurrent requests are served one at a time. Any exception during
        /// the search is swallowed and leads to null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, object args) {
            
            // The cache object itself is the lock, so every cache read and write below happens
            // while it is held.
            System.Collections.Hashtable cache = ((System.Collections.Hashtable)(resolvedAssemblies));
            bool lockTaken = false;
            try {
                // The lockTaken overload lets the finally block release the lock only if Enter
                // actually acquired it.
                System.Threading.Monitor.Enter(cache, ref lockTaken);
                string requestedName = ((string)(TrimString(GetRequestedName(args))));
                // A hit returns at once. A miss falls through to the loaded-assembly scan and then
                // to the resource lookup.
                object cached = GetCachedValue(resolvedAssemblies, requestedName);
                if (cached != null) {
                    return ((System.Reflection.Assembly)(cached));
                }
                // Any failure while scanning loaded assemblies is ignored, and the search moves on
                // to the resource lookup.
                try {
                    string shortName = ((string)(GetShortNameOf(requestedName)));
                    System.Reflection.Assembly[] loadedAssemblies = ((System.Reflection.Assembly[])(GetLoadedAssemblies(GetCurrentDomain())));
                    // Only the short name is compared, so the first loaded assembly named Foo is
                    // returned whatever its version. A match found here is not added to the cache.
                    foreach (System.Reflection.Assembly loaded in loadedAssemblies) {
                        // Both sides are upper-cased before the == comparison, so "foo" matches a
                        // loaded "Foo".
                        if (StringsEqual(ToUpperString(GetNameOf(GetAssemblyName(loaded))), ToUpperString(shortName))) {
                            return loaded;
                        }
                    }
                }
                catch {
                }
                try {
                    // Sets a static RSACryptoServiceProvider flag for the whole process, and it
                    // stays set after this method returns.
                    SetUseMachineKeyStore(true);
                    string assemblyShortName = ((string)(GetShortNameOf(requestedName)));
                    // Encoding.Unicode is UTF-16 little-endian, so the short name "Foo" becomes 6
                    // bytes.
                    byte[] nameBytes = ((byte[])(GetBytes(GetUnicodeEncoding(), assemblyShortName)));
                    // The resource name is a fixed prefix followed by the Base64 text of what
                    // HashBytes returns for the name bytes. The same short name therefore always
                    // gives the same resource name.
                    string resourceName = ((string)(ConcatStrings(e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(7764), ToBase64(HashBytes(nameBytes)))));
                    // The resource is read from the assembly that holds the type behind this fixed
                    // metadata token.
                    System.IO.Stream resourceStream = ((System.IO.Stream)(GetResourceStream(GetTypeFromHandle(ResolveTypeHandle(33554615)).Assembly, resourceName)));
                    // GetManifestResourceStream gives null when no resource has that name. In that
                    // case the method skips to return null.
                    if (resourceStream != null) {
                        try {
                            System.IO.BinaryReader reader = new System.IO.BinaryReader(resourceStream);
                            SetPosition(GetBaseStream(reader), 0);
                            // The buffer is sized to the whole stream, and the read below starts
                            // at position 0, which was set just before.
                            byte[] rawAssembly = new byte[GetLength(resourceStream)];
                            ReadBytes(reader, rawAssembly, 0, rawAssembly.Length);
                            // Closing the reader also closes the resource stream under it.
                            CloseReader(reader);
                            bool loadFailed = false;
                            System.Reflection.Assembly assembly = null;
                            // Only FileLoadException and BadImageFormatException turn into the
                            // file fallback. Any other exception is caught by the outer handler,
                            // and the method returns null.
                            try {
                                assembly = ((System.Reflection.Assembly)(LoadFromBytes(rawAssembly)));
                            }
                            catch (System.IO.FileLoadException ) {
                                loadFailed = true;
                            }
                            catch (System.BadImageFormatException ) {
                                loadFailed = true;
                            }
                            // Fallback: the bytes are written to disk and loaded from a file path
                            // instead.
                            if (loadFailed) {
                                // The folder is named after the resource name under the temp path,
                                // so each embedded assembly gets its own folder.
                                string directory = ((string)(CombinePath(GetTempPath(), resourceName)));
                                // The file name is the short name plus a fixed suffix.
                                string filePath = ((string)(CombinePath(directory, ConcatStrings(assemblyShortName, e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.e3XFFWhjQ(7796)))));
                                // An existing file is reused only when its content equals the
                                // resource bytes; otherwise it is rewritten.
                                if (!FileExists(filePath) || !System.Linq.Enumerable.SequenceEqual(System.IO.File.ReadAllBytes(filePath), rawAssembly)) {
                                    // Creates any missing folder levels, and does nothing if they
                                    // already exist.
                                    CreateDirectory(GetDirectoryName(filePath));
                                    // FileMode.Create truncates an existing file before the bytes
                                    // are written.
                                    System.IO.FileStream output = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                                    WriteBytes(output, rawAssembly, 0, rawAssembly.Length);
                                    CloseStream(output);
                                }
                                // LoadFile loads from this exact path. The result is cached under
                                // the requested name, just like an in-memory load.
                                assembly = ((System.Reflection.Assembly)(LoadFromFile(filePath)));
                                // The key was absent when checked above, and the lock is still
                                // held, so Hashtable.Add does not meet a duplicate key here.
                                AddToCache(resolvedAssemblies, requestedName, assembly);
                            }
                            else {
                                AddToCache(resolvedAssemblies, requestedName, assembly);
                            }
                            // Returns the assembly, whichever of the two load paths produced it.
                            return assembly;
                        }
                        catch {
                        }
                    }
                    // Reached when the resource is missing or when loading its bytes threw an
                    // exception other than the two handled above.
                    return null;
                }
                catch {
                    // Covers failures while building the resource name or opening the resource.
                    return null;
                }
            }
            finally {
                // Releases the lock only if it was acquired, including on every early return
                // above.
                if (lockTaken) {
                    ExitLock(cache);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string GetShortName(object name) {
            
            string result = ((string)(TrimString(name)));
            int commaIndex = IndexOfChar(result, ',');
            if ((commaIndex >= 0)) {
                result = ((string)(SubstringOf(result, 0, commaIndex)));
            }
            return result;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public EmbeddedAssemblyResolver() {
            
            Y5UyIsMHukRKNbJ5aUI(this);
        }
        
        /// <summary>
        /// Creates the empty cache and clears the flag before any static member of the resolver is
        /// used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static EmbeddedAssemblyResolver() {
            e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
            resolvedAssemblies = new System.Collections.Hashtable();
            isRegistered = false;
        }
        
        /// <summary>
        /// Returns the AppDomain of the running code as object, so callers cast it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentDomain() {
            
            return System.AppDomain.CurrentDomain;
        }
        
        /// <summary>
        /// Adds the handler to the domain's AssemblyResolve event.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddAssemblyResolveHandler(object domain, object handler) {
            
            ((System.AppDomain)(domain)).AssemblyResolve += ((System.ResolveEventHandler)(handler));
        }
        
        /// <summary>
        /// Reads the requested assembly name from the ResolveEventArgs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRequestedName(object args) {
            
            return ((System.ResolveEventArgs)(args)).Name;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimString(object value) {
            
            return ((string)(value)).Trim();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCachedValue(object table, object key) {
            
            return ((System.Collections.Hashtable)(table))[key];
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetShortNameOf(object name) {
            
            return GetShortName(name);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLoadedAssemblies(object domain) {
            
            return ((System.AppDomain)(domain)).GetAssemblies();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAssemblyName(object assembly) {
            
            return ((System.Reflection.Assembly)(assembly)).GetName();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNameOf(object assemblyName) {
            
            return ((System.Reflection.AssemblyName)(assemblyName)).Name;
        }
        
        /// <summary>
        /// ToUpper uses the current culture, so upper-casing depends on the culture the process
        /// runs under.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperString(object value) {
            
            return ((string)(value)).ToUpper();
        }
        
        /// <summary>
        /// String == compares ordinally and is true when both sides are null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool StringsEqual(object left, object right) {
            
            return ((string)(left) == (string)(right));
        }
        
        /// <summary>
        /// Writes the process-wide static RSACryptoServiceProvider.UseMachineKeyStore.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUseMachineKeyStore(bool value) {
            
            System.Security.Cryptography.RSACryptoServiceProvider.UseMachineKeyStore = value;
        }
        
        /// <summary>
        /// Returns the UTF-16 little-endian encoding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUnicodeEncoding() {
            
            return System.Text.Encoding.Unicode;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBytes(object encoding, object text) {
            
            return ((System.Text.Encoding)(encoding)).GetBytes(((string)(text)));
        }
        
        /// <summary>
        /// Its output is the byte array that ToBase64 turns into the variable part of the resource
        /// name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object HashBytes(object data) {
            
            return e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eY2CUcfS3(data);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToBase64(object data) {
            
            return System.Convert.ToBase64String(((byte[])(data)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second) {
            
            return string.Concat(((string)(first)), ((string)(second)));
        }
        
        /// <summary>
        /// Forwards to MetadataTokenResolver, so resolving a token here first triggers that class's
        /// static constructor if it has not yet run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.RuntimeTypeHandle ResolveTypeHandle(int token) {
            
            return RuntimeSupport.Metadata.MetadataTokenResolver.ResolveTypeHandle(token);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Type GetTypeFromHandle(System.RuntimeTypeHandle handle) {
            
            return System.Type.GetTypeFromHandle(handle);
        }
        
        /// <summary>
        /// Returns null, not an exception, when the assembly has no resource of that name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResourceStream(object assembly, object name) {
            
            return ((System.Reflection.Assembly)(assembly)).GetManifestResourceStream(((string)(name)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseStream(object reader) {
            
            return ((System.IO.BinaryReader)(reader)).BaseStream;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPosition(object stream, long position) {
            
            ((System.IO.Stream)(stream)).Position = position;
        }
        
        /// <summary>
        /// The stream must support seeking for Length to be available.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetLength(object stream) {
            
            return ((System.IO.Stream)(stream)).Length;
        }
        
        /// <summary>
        /// Returns the number of bytes actually read, and the caller does not check it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadBytes(object reader, object buffer, int offset, int count) {
            
            return ((System.IO.BinaryReader)(reader)).Read(((byte[])(buffer)), offset, count);
        }
        
        /// <summary>
        /// Closing the BinaryReader also closes its base stream.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader) {
            
            ((System.IO.BinaryReader)(reader)).Close();
        }
        
        /// <summary>
        /// Loads an assembly image from a byte array, with no file on disk behind it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadFromBytes(object rawAssembly) {
            
            return System.Reflection.Assembly.Load(((byte[])(rawAssembly)));
        }
        
        /// <summary>
        /// Returns the current user's temporary folder path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTempPath() {
            
            return System.IO.Path.GetTempPath();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePath(object first, object second) {
            
            return System.IO.Path.Combine(((string)(first)), ((string)(second)));
        }
        
        /// <summary>
        /// Returns false for a missing file and for a null or invalid path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool FileExists(object path) {
            
            return System.IO.File.Exists(((string)(path)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDirectoryName(object path) {
            
            return System.IO.Path.GetDirectoryName(((string)(path)));
        }
        
        /// <summary>
        /// Creates every missing directory on the path and returns its DirectoryInfo as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateDirectory(object path) {
            
            return System.IO.Directory.CreateDirectory(((string)(path)));
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object stream, object buffer, int offset, int count) {
            
            ((System.IO.Stream)(stream)).Write(((byte[])(buffer)), offset, count);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream) {
            
            ((System.IO.Stream)(stream)).Close();
        }
        
        /// <summary>
        /// Loads the assembly from this exact file path.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object LoadFromFile(object path) {
            
            return System.Reflection.Assembly.LoadFile(((string)(path)));
        }
        
        /// <summary>
        /// Hashtable.Add throws ArgumentException if the key is already present.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddToCache(object table, object key, object value) {
            
            ((System.Collections.Hashtable)(table)).Add(key, value);
        }
        
        /// <summary>
        /// Must pair with a successful Monitor.Enter on the same object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ExitLock(object lockObject) {
            
            System.Threading.Monitor.Exit(lockObject);
        }
        
        /// <summary>
        /// Returns -1 when the character does not occur in the text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int IndexOfChar(object text, char value) {
            
            return ((string)(text)).IndexOf(value);
        }
        
        /// <summary>
        /// Returns length characters starting at startIndex.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SubstringOf(object text, int startIndex, int length) {
            
            return ((string)(text)).Substring(startIndex, length);
        }
    }
}
/// <summary>
/// Contains only a static constructor, which runs once, before the class is first used.
/// </summary>
internal class AssemblyInitializer
{
    static AssemblyInitializer()
    {
        e9CfQtWSpHKQRefoYV.e8Q9fCe5Zu4VSjVMpx.eIfAMCMm1();
    }
}
