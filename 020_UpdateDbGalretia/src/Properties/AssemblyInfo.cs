using ELNOVIK.Migrator.Framework;

// Key under which the runner records the versions of these migrations.
[assembly: MigrationAssembly("Yasen")]
