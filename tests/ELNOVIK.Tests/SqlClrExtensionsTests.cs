using System;
using System.Collections;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace ELNOVIK.Tests
{
    public class SqlClrExtensionsTests
    {
        [Fact]
        public void Migration16LoadsTheExtensionsShippedBesideTheMigratorAndNamesTheirMembers()
        {
            var common = typeof(UpdateDb.Common.y2012.v16DeployClrExtAssembly).Assembly;
            // The build ships the extensions beside UpdateDb.Common.dll; the test host runs a shadow copy
            // of each assembly in a folder of its own, so the shipped file is put beside that copy too.
            var beside = Path.Combine(Path.GetDirectoryName(common.Location), "Torsalin.SqlClrExtensions.dll");
            if (!File.Exists(beside))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Torsalin.SqlClrExtensions.dll"), beside);
            var db = new RecordingProvider();
            db.Applied["Common"] = new ELNOVIK.Migrator.Migrator(new RecordingProvider(), null, common).Migrations.Where(m => m.Version < 16).Select(m => m.Version).ToArray();

            new ELNOVIK.Migrator.Migrator(db, null, common).Migrate("Common", 16);

            Assert.Equal(new[] { "+Common16" }, db.Bookkeeping());
            var script = string.Join("\n", db.Sql);
            var hex = Regex.Match(script, @"FROM (0x[0-9A-F]+)").Groups[1].Value;
            var bytes = File.ReadAllBytes(beside);
            Assert.Equal("0x" + BitConverter.ToString(bytes).Replace("-", ""), hex);

            // Each EXTERNAL NAME of the script is a class, or a static method of a class, of those bytes.
            var extensions = Assembly.Load(bytes);
            var names = Regex.Matches(script, @"EXTERNAL NAME \[Torsalin\.SqlClrExtensions\]\.\[(\w+)\](?:\.\[(\w+)\])?").Cast<Match>().ToList();
            Assert.Equal(4, names.Count);
            foreach (var name in names)
            {
                var type = extensions.GetType(name.Groups[1].Value, true);
                if (name.Groups[2].Success)
                    Assert.NotNull(type.GetMethod(name.Groups[2].Value, BindingFlags.Public | BindingFlags.Static));
                else
                    Assert.NotNull(type.GetMethod("Accumulate"));
            }
        }

        [Fact]
        public void ExtensionsAnswerAsSqlServerCallsThem()
        {
            // The aggregate over two parallel parts, each serialized as the server moves it.
            Func<string[], Concatenate> part = values =>
            {
                var a = new Concatenate();
                a.Init();
                foreach (var v in values)
                    a.Accumulate(v == null ? SqlString.Null : new SqlString(v), new SqlString(", "));
                var stream = new MemoryStream();
                a.Write(new BinaryWriter(stream));
                stream.Position = 0;
                var moved = new Concatenate();
                moved.Read(new BinaryReader(stream));
                return moved;
            };
            var total = part(new[] { "Лесничество 1", null, "Лесничество 2" });
            total.Merge(part(new[] { "Лесничество 3" }));
            Assert.Equal("Лесничество 1, Лесничество 2, Лесничество 3", total.Terminate().Value);
            Assert.True(part(new string[] { null }).Terminate().IsNull);

            Assert.Equal(new[] { "12", "7", "40" }, StringSplitter.Split(new SqlString("12, 7,,40")).Cast<object>().Select(r => { SqlString s; StringSplitter.FillRow(r, out s); return s.Value; }));

            var rows = RegularExpression.Matches(new SqlString("N12 N7"), new SqlString(@"N(\d+)")).Cast<object>().Select(r =>
            {
                SqlInt32 matchId, matchIndex, groupId, groupIndex, captureIndex;
                SqlString matchValue, groupValue, captureValue;
                RegularExpression.FillMatch(r, out matchId, out matchIndex, out matchValue, out groupId, out groupIndex, out groupValue, out captureIndex, out captureValue);
                return matchId.Value + ":" + matchIndex.Value + ":" + groupId.Value + ":" + captureValue.Value;
            });
            Assert.Equal(new[] { "0:0:0:N12", "0:0:1:12", "1:4:0:N7", "1:4:1:7" }, rows);
            Assert.Equal("N# N#", RegularExpression.Replace(new SqlString("N12 N7"), new SqlString(@"\d+"), new SqlString("#")).Value);
            Assert.True(RegularExpression.Replace(SqlString.Null, new SqlString("x"), new SqlString("y")).IsNull);
        }
    }
}
