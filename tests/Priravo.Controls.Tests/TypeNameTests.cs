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

        // Full names of the classes compiled into Priravo.Controls.dll, read from its metadata
        // (WPF types can't be loaded here).
        private static HashSet<string> CompiledTypes()
        {
            var names = new HashSet<string>();
            using (var stream = File.OpenRead(typeof(MonthDaySortComparer).Assembly.Location))
            using (var pe = new PEReader(stream))
            {
                var md = pe.GetMetadataReader();
                foreach (var handle in md.TypeDefinitions)
                {
                    var type = md.GetTypeDefinition(handle);
                    names.Add(md.GetString(type.Namespace) + "." + md.GetString(type.Name));
                }
            }
            return names;
        }

        [Fact]
        public void EveryTypeNameStringNamesAControlsClassThatIsBuiltOrListedOut()
        {
            string root = Root();
            string controls = Path.Combine(root, "013_PriravoControls");
            var sources = new[] { controls, Path.Combine(root, "021_PriravoClient") }
                .SelectMany(d => Directory.GetFiles(Path.Combine(d, "src"), "*.cs", SearchOption.AllDirectories));
            var names = sources
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"([A-Za-z0-9_.]+), *Priravo\\.Controls\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            Assert.True(names.Count > 40, "type-name strings found: " + names.Count);

            var compiled = CompiledTypes();
            string project = File.ReadAllText(Path.Combine(controls, "Priravo.Controls.csproj"));
            var declarations = Directory.GetFiles(Path.Combine(controls, "src"), "*.cs", SearchOption.AllDirectories);
            var missing = new List<string>();
            foreach (string name in names)
            {
                if (compiled.Contains(name)) continue;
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
