using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using Priravo.Controls.DictionaryControls;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class TypeNameTests
    {
        private static string Root()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Program.sln")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }

        // Full names of the classes compiled into Priravo.Controls.dll (and the assemblies given),
        // read from metadata (WPF types can't be loaded here); the value tells whether the class
        // has a public constructor without parameters.
        private static Dictionary<string, bool> CompiledTypes(params string[] more)
        {
            var names = new Dictionary<string, bool>();
            foreach (string path in new[] { typeof(MonthDaySortComparer).Assembly.Location }.Concat(more))
            using (var stream = File.OpenRead(path))
            using (var pe = new PEReader(stream))
            {
                var md = pe.GetMetadataReader();
                foreach (var handle in md.TypeDefinitions)
                {
                    var type = md.GetTypeDefinition(handle);
                    bool defaultCtor = type.GetMethods().Select(md.GetMethodDefinition).Any(m =>
                    {
                        if (md.GetString(m.Name) != ".ctor" || (m.Attributes & System.Reflection.MethodAttributes.Public) == 0)
                            return false;
                        var blob = md.GetBlobReader(m.Signature);
                        blob.ReadSignatureHeader();
                        return blob.ReadCompressedInteger() == 0;
                    });
                    names[md.GetString(type.Namespace) + "." + md.GetString(type.Name)] = defaultCtor;
                }
            }
            return names;
        }

        private static List<string> TypeNameStrings(string root)
        {
            var sources = new[] { "013_PriravoControls", "021_PriravoClient" }
                .SelectMany(d => Directory.GetFiles(Path.Combine(root, d, "src"), "*.cs", SearchOption.AllDirectories));
            return sources
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"([A-Za-z0-9_.]+), *Priravo\\.Controls\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
        }

        [Fact]
        public void EveryScreenNamedByTypeStringIsCreatableAndItsViewModelIsBuilt()
        {
            string root = Root();
            string src = Path.Combine(root, "013_PriravoControls", "src");
            var compiled = CompiledTypes(typeof(Priravo.Common.ViewModel.FireViewModel).Assembly.Location);
            var files = Directory.GetFiles(src, "*.xaml*", SearchOption.AllDirectories);
            var wrong = new List<string>();
            int resources = 0;
            foreach (string name in TypeNameStrings(root))
            {
                // The page manager creates the screen from its type name: it needs a public constructor without parameters.
                if (!compiled.ContainsKey(name) || !compiled[name])
                    wrong.Add(name + ": not creatable");
                // The view models its XAML declares (x:Key="viewModel") or its code-behind creates.
                string cls = name.Substring(name.LastIndexOf('.') + 1);
                string text = string.Concat(files.Where(f => Path.GetFileName(f).StartsWith(cls + ".xaml")).Select(File.ReadAllText));
                foreach (string vm in Regex.Matches(text, @"\b[A-Z]\w*ViewModel\b").Cast<Match>().Select(m => m.Value).Distinct())
                {
                    var built = compiled.Where(c => c.Key.EndsWith("." + vm)).ToList();
                    bool resource = Regex.IsMatch(text, ":" + vm + @"\s+x:Key=""viewModel""");
                    if (resource) resources++;
                    if (!built.Any() || (resource && !built.Any(b => b.Value)))
                        wrong.Add(name + ": view model " + vm + (built.Any() ? " has no public constructor without parameters" : " is not built"));
                }
            }
            Assert.True(resources > 30, "view models declared as resources: " + resources);
            Assert.Empty(wrong);
        }

        [Fact]
        public void EveryTypeNameStringNamesAControlsClassThatIsBuiltOrListedOut()
        {
            string root = Root();
            string controls = Path.Combine(root, "013_PriravoControls");
            var names = TypeNameStrings(root);
            Assert.True(names.Count > 40, "type-name strings found: " + names.Count);

            var compiled = CompiledTypes();
            string project = File.ReadAllText(Path.Combine(controls, "Priravo.Controls.csproj"));
            var declarations = Directory.GetFiles(Path.Combine(controls, "src"), "*.cs", SearchOption.AllDirectories);
            var missing = new List<string>();
            foreach (string name in names)
            {
                if (compiled.ContainsKey(name)) continue;
                int dot = name.LastIndexOf('.');
                string ns = name.Substring(0, dot), cls = name.Substring(dot + 1);
                // A class still out of the build must be declared in 013 and listed out in its project.
                string file = declarations.FirstOrDefault(f =>
                {
                    string text = File.ReadAllText(f);
                    return Regex.IsMatch(text, @"\bnamespace\s+" + Regex.Escape(ns) + @"\b") && Regex.IsMatch(text, @"\bclass\s+" + cls + @"\b");
                });
                string relative = file == null ? null : file.Substring(controls.Length + 1).Replace('\\', '/');
                if (relative == null || !project.Contains("Remove=\"" + relative + "\""))
                    missing.Add(name + " -> " + (relative ?? "no class"));
            }
            Assert.Empty(missing);
        }
    }
}
