using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Priravo.Controls.DictionaryControls;
using Xunit;

namespace Priravo.Controls.Tests
{
    public class ListScreensTests
    {
        // The list screens whose grid shows the rows its view model loads.
        private static readonly string[] Screens =
        {
            "FireControls/FireXList.xaml",
            "MeteoControls/MeteoXList.xaml",
            "DictionaryControls/LeshozDictionaryList.xaml",
            "DictionaryControls/ALODictionaryXList.xaml",
            "DictionaryControls/AnalyticRateDictionaryList.xaml",
            "DictionaryControls/CommandTypeDictionaryXList.xaml",
            "DictionaryControls/DominantBreedDictionaryXList.xaml",
            "DictionaryControls/FireFightingFormationToPeopleTypeList.xaml",
            "DictionaryControls/FireFightingInstrumentDictionaryXList.xaml",
            "DictionaryControls/ForestCategoryDictionaryXList.xaml",
            "DictionaryControls/ForestCharacterDictionaryXList.xaml",
            "DictionaryControls/ForestFundHolderDictionaryXList.xaml",
            "DictionaryControls/IncomingMessageTypeDictionaryList.xaml",
            "DictionaryControls/LandCategoryDictionaryXList.xaml",
            "DictionaryControls/NotLandingReasonDictionaryXList.xaml",
            "BrasarioFireHazardControls/FireHazardXList.xaml",
            "FireControls/NaletVSControl.xaml",
            "FireControls/Views/CulpritFireXList.xaml",
            "GisControls/RouteControls/RouteList.xaml",
            "GisControls/RouteControls/RoutePointList.xaml",
            "GisControls/RouteControls/RouteSegmentList.xaml",
            "IncomingMessageLogControls/IncomingMessageLogXList.xaml",
            "IsdmControls/CompareIsdmLocalList.xaml",
            "IsdmControls/Form28XList.xaml",
            "IsdmControls/IsdmFireXList.xaml",
            "NaletControls/NaletXList.xaml",
            "PolpControls/AvailabilityResources/Grid/AvailabilityAircraftPart.xaml",
            "PolpControls/AvailabilityResources/Grid/AvailabilityPeoplePart.xaml",
            "PolpControls/AvailabilityResources/Grid/AvailabilityTechnicPart.xaml",
            "PolpControls/AvailabilityResources/Grid/AvailabilityResourcesListPart.xaml",
            "PolpControls/FirePreventionLiability/Grid/FirePreventionLiabilityListPart.xaml",
            "PolpControls/EmergencyInfo/Grid/EmergencyInfoListPart.xaml",
            "ServiceControls/DataOwnerQuery/DataOwnerQueryAbonentList.xaml",
            "ServiceControls/QueueList.xaml",
            "TempFireControls/TempFiresList.xaml",
        };

        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static string Root()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Program.sln")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }

        // The compiled XAML (BAML) of Priravo.Controls.dll by resource name, read without loading WPF.
        private static Dictionary<string, byte[]> Baml()
        {
            var result = new Dictionary<string, byte[]>();
            var assembly = typeof(MonthDaySortComparer).Assembly;
            using (var stream = assembly.GetManifestResourceStream("Priravo.Controls.g.resources"))
            using (var reader = new ResourceReader(stream))
            {
                IDictionaryEnumerator e = reader.GetEnumerator();
                while (e.MoveNext())
                {
                    string type;
                    byte[] data;
                    reader.GetResourceData((string)e.Key, out type, out data);
                    result[(string)e.Key] = data;
                }
            }
            return result;
        }

        // Public instance properties of the classes compiled into Priravo.Controls.dll, by class name.
        private static Dictionary<string, HashSet<string>> PublicProperties()
        {
            var result = new Dictionary<string, HashSet<string>>();
            using (var stream = File.OpenRead(typeof(MonthDaySortComparer).Assembly.Location))
            using (var pe = new PEReader(stream))
            {
                var md = pe.GetMetadataReader();
                foreach (var handle in md.TypeDefinitions)
                {
                    var type = md.GetTypeDefinition(handle);
                    HashSet<string> names;
                    if (!result.TryGetValue(md.GetString(type.Name), out names))
                        result[md.GetString(type.Name)] = names = new HashSet<string>();
                    foreach (var p in type.GetProperties().Select(md.GetPropertyDefinition))
                    {
                        var getter = p.GetAccessors().Getter;
                        if (!getter.IsNil && (md.GetMethodDefinition(getter).Attributes & System.Reflection.MethodAttributes.MemberAccessMask) == System.Reflection.MethodAttributes.Public)
                            names.Add(md.GetString(p.Name));
                    }
                }
            }
            return result;
        }

        private static bool Contains(byte[] data, byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j]) j++;
                if (j == part.Length) return true;
            }
            return false;
        }

        // The view model the grid binds to: the resource named by the binding's Source or by the
        // DataContext of the grid, a parent or the page's code-behind, else the one its code-behind
        // creates or reads.
        private static string ViewModelOf(XElement grid, Match binding, XDocument doc, string codeBehind)
        {
            string key = binding.Groups["key"].Success ? binding.Groups["key"].Value : null;
            if (key == null)
            {
                var context = grid.AncestorsAndSelf().Select(e => (string)e.Attribute("DataContext")).FirstOrDefault(v => v != null);
                Match m = context == null ? Match.Empty : Regex.Match(context, @"\{StaticResource (\w+)\}");
                if (!m.Success) m = Regex.Match(codeBehind, @"DataContext\s*=\s*(?:this\.)?(?:Resources\[|FindResource\()""(\w+)""");
                if (m.Success) key = m.Groups[1].Value;
            }
            if (key != null)
            {
                var resource = doc.Descendants().FirstOrDefault(e => (string)e.Attribute(Xaml + "Key") == key);
                return resource == null ? null : resource.Name.LocalName;
            }
            Match created = Regex.Match(codeBehind, @"new\s+(\w+ViewModel)\s*\(");
            if (!created.Success) created = Regex.Match(codeBehind, @"\bas\s+\(?(\w+ViewModel)\b");
            return created.Success ? created.Groups[1].Value : null;
        }

        [Fact]
        public void EveryListScreenBindsItsGridToTheListItsViewModelFills()
        {
            string src = Path.Combine(Root(), "013_PriravoControls", "src");
            var baml = Baml();
            var properties = PublicProperties();
            var sources = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText).ToList();
            var wrong = new List<string>();

            foreach (string screen in Screens)
            {
                string path = Path.Combine(src, screen);
                var doc = XDocument.Load(path);
                string codeBehind = File.Exists(path + ".cs") ? File.ReadAllText(path + ".cs") : "";
                var grids = doc.Descendants().Where(e => e.Name.LocalName == "DataGridControl").ToList();
                if (grids.Count != 1)
                {
                    wrong.Add(screen + ": " + grids.Count + " grids");
                    continue;
                }
                string itemsSource = (string)grids[0].Attribute("ItemsSource") ?? "";
                Match binding = Regex.Match(itemsSource, @"^\{Binding (?:Path=)?(?<path>\w+)(?:, Source=\{StaticResource (?<key>\w+)\})?\}$");
                if (!binding.Success)
                {
                    wrong.Add(screen + ": ItemsSource '" + itemsSource + "'");
                    continue;
                }
                string list = binding.Groups["path"].Value;

                string vm = ViewModelOf(grids[0], binding, doc, codeBehind);
                if (vm == null || !properties.ContainsKey(vm) || !properties[vm].Contains(list))
                {
                    wrong.Add(screen + ": " + vm + " has no public " + list);
                    continue;
                }

                // The view model assigns the list (or the field its getter returns) or adds to it in
                // its code; an initializer of the declaration or a setter storing its value does not count.
                string vmSource = string.Concat(sources.Where(s => Regex.IsMatch(s, @"\bclass\s+" + vm + @"\b")));
                string vmCode = string.Join("\n", vmSource.Split('\n').Where(l => !Regex.IsMatch(l, @"^\s*(private|protected|public|internal)\s")));
                Match getter = Regex.Match(vmSource, @"\b" + list + @"\s*(?:\{\s*get\s*(?:\{\s*return\s+(?:this\.)?(\w+)\s*;|=>\s*(?:this\.)?(\w+))|=>\s*(?:this\.)?(\w+)\s*;)");
                var names = new[] { list, getter.Groups[1].Value, getter.Groups[2].Value, getter.Groups[3].Value }.Where(n => n != "").Distinct();
                if (!names.Any(n => Regex.IsMatch(vmCode, @"\b" + n + @"\s*(=(?![=>])(?!\s*(null|value)\s*;)|\.Add\s*\()")))
                    wrong.Add(screen + ": " + vm + " never fills " + list);

                // The compiled page carries the binding.
                string resource = screen.Substring(0, screen.Length - ".xaml".Length).ToLowerInvariant() + ".baml";
                byte[] data;
                if (!baml.TryGetValue("src/" + resource, out data) || !Contains(data, Encoding.UTF8.GetBytes(list)))
                    wrong.Add(screen + ": compiled page lacks " + list);
            }
            Assert.True(wrong.Count == 0, string.Join("\n", wrong));
        }
    }
}
