using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELNOVIK.Migrator.Framework;
using ELNOVIK.Migrator.Framework.LoggerProviders;
using ELNOVIK.Migrator.Framework.Loggers;

namespace ELNOVIK.Migrator
{
    /// <summary>
    /// Runs the migrations of several assemblies, each under the key of its [MigrationAssembly]:
    /// by key in the order the assemblies are given, then by version. A migration's
    /// [RequiredMigration] is applied first when it is known and pending; Ignore = true ones never run.
    /// Each migration runs in its own transaction together with the record of its version.
    /// </summary>
    public class Migrator
    {
        private readonly ITransformationProvider provider;

        private readonly IMigrationLogger logger;

        private readonly List<MigrationInfo> migrations;

        private readonly Dictionary<string, IList<long>> applied = new Dictionary<string, IList<long>>();

        /// <summary>Migrations already taken up, so a requirement never runs one twice.</summary>
        private readonly HashSet<MigrationInfo> started = new HashSet<MigrationInfo>();

        public Migrator(ITransformationProvider provider, IMigrationLogger logger, params Assembly[] assemblies)
        {
            this.provider = provider;
            this.logger = logger ?? new TraceMigrationLogger();
            migrations = new List<MigrationInfo>();
            for (int i = 0; i < assemblies.Length; i++)
            {
                var key = assemblies[i].GetCustomAttributes(typeof(MigrationAssemblyAttribute), false)
                    .Cast<MigrationAssemblyAttribute>().Select(a => a.Key).FirstOrDefault() ?? assemblies[i].GetName().Name;
                migrations.AddRange(assemblies[i].GetTypes()
                    .Where(t => !t.IsAbstract && typeof(IMigration).IsAssignableFrom(t) && t.IsDefined(typeof(MigrationAttribute), false))
                    .Select(t => new MigrationInfo(t, key, i)));
            }
            migrations.Sort((a, b) => a.KeyOrder != b.KeyOrder ? a.KeyOrder.CompareTo(b.KeyOrder) : a.Version.CompareTo(b.Version));
        }

        /// <summary>Migrations known to the runner, in the order they run.</summary>
        public IList<MigrationInfo> Migrations
        {
            get { return migrations; }
        }

        /// <summary>How many migrations the running Migrate call applies or reverts.</summary>
        public int AllMigrationCount { get; private set; }

        /// <summary>Number (from 1) of the migration running now.</summary>
        public int CurrentExecutingMigrationNumber { get; private set; }

        public string CurrentOperation { get; private set; }

        /// <summary>Versions recorded for the key (read once per runner).</summary>
        public IList<long> GetApplied(string key)
        {
            IList<long> versions;
            if (!applied.TryGetValue(key, out versions))
                applied[key] = versions = new List<long>(provider.GetAppliedMigrations(key));
            return versions;
        }

        /// <summary>The migrations not yet applied, in the order they would run.</summary>
        public IList<MigrationInfo> GetPending()
        {
            return migrations.Where(m => !m.Ignore && !GetApplied(m.Key).Contains(m.Version)).ToList();
        }

        /// <summary>Applies every pending migration of every key.</summary>
        public void Migrate()
        {
            Run(GetPending());
        }

        /// <summary>
        /// Brings one key to the version: applies its pending migrations up to it, or reverts the
        /// applied ones above it, newest first.
        /// </summary>
        public void Migrate(string key, long version)
        {
            var above = GetApplied(key).Where(v => v > version).OrderByDescending(v => v).ToList();
            if (above.Count == 0)
            {
                Run(GetPending().Where(m => m.Key == key && m.Version <= version).ToList());
                return;
            }
            AllMigrationCount = above.Count;
            CurrentExecutingMigrationNumber = 0;
            foreach (var v in above)
            {
                var m = migrations.FirstOrDefault(x => x.Key == key && x.Version == v);
                if (m == null)
                    throw new MigrationException(string.Format("Миграция {0} ключа {1} не найдена, откат невозможен", v, key));
                CurrentExecutingMigrationNumber++;
                Execute(m, false);
            }
        }

        private void Run(IList<MigrationInfo> pending)
        {
            started.Clear();
            AllMigrationCount = pending.Count;
            CurrentExecutingMigrationNumber = 0;
            foreach (var m in pending.ToList())
                Apply(m, pending);
        }

        private void Apply(MigrationInfo m, IList<MigrationInfo> pending)
        {
            if (!started.Add(m) || GetApplied(m.Key).Contains(m.Version))
                return;
            // A migration pulled in by a requirement was not counted at the start.
            if (!pending.Remove(m))
                AllMigrationCount++;
            foreach (var required in m.Required)
            {
                foreach (var before in GetPending().Where(p => p.Key == required.Key && p.Version <= required.Version))
                    Apply(before, pending);
                if (!GetApplied(required.Key).Contains(required.Version))
                    throw new MigrationException(string.Format("Миграции {0} ключа {1} нужна не применённая миграция {2} ключа {3}",
                        m.Version, m.Key, required.Version, required.Key));
            }
            CurrentExecutingMigrationNumber++;
            Execute(m, true);
        }

        private void Execute(MigrationInfo m, bool apply)
        {
            var migration = (IMigration)Activator.CreateInstance(m.Type);
            migration.Database = provider;
            CurrentOperation = migration.Name;
            logger.Info(string.Format("{0} {1} {2}: {3}", apply ? "Apply" : "Revert", m.Key, m.Version, migration.Name));
            provider.BeginTransaction();
            try
            {
                if (apply)
                {
                    migration.Apply();
                    provider.MigrationApplied(m.Version, m.Key);
                }
                else
                {
                    migration.Revert();
                    provider.MigrationUnApplied(m.Version, m.Key);
                }
                provider.Commit();
            }
            catch (Exception ex)
            {
                logger.Error(string.Format("{0} {1}", m.Key, m.Version), ex);
                provider.Rollback();
                throw;
            }
            if (apply)
                GetApplied(m.Key).Add(m.Version);
            else
                GetApplied(m.Key).Remove(m.Version);
        }
    }

    /// <summary>
    /// A migration class with its key, version and the migrations it needs first.
    /// </summary>
    public class MigrationInfo
    {
        public MigrationInfo(Type type, string key, int keyOrder)
        {
            var attribute = (MigrationAttribute)type.GetCustomAttributes(typeof(MigrationAttribute), false)[0];
            Type = type;
            Key = key;
            KeyOrder = keyOrder;
            Version = attribute.Version;
            Ignore = attribute.Ignore;
            Required = type.GetCustomAttributes(typeof(RequiredMigrationAttribute), false).Cast<RequiredMigrationAttribute>().ToList();
        }

        public Type Type { get; private set; }

        public string Key { get; private set; }

        public int KeyOrder { get; private set; }

        public long Version { get; private set; }

        public bool Ignore { get; private set; }

        public IList<RequiredMigrationAttribute> Required { get; private set; }
    }
}
