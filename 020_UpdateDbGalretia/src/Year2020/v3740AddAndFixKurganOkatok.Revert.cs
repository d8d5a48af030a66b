using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2020
{
	/// <summary>
	/// Добавляет новые регионы по ОКАТО для субъекта Курганской области.
    /// Исправляет ОКАТО кода 6830 на 37431. Перемещает периметр с кода
	/// 73381 в код 6830.
	/// </summary>
	public partial class v3740AddAndFixKurganOkatok : IMigration
	{
        /// <summary>
        /// Undoing this migration leaves the data as it is; the codes and perimeter it changed are
        /// not restored.
        /// </summary>
        public void Revert()
		{
		}
	}
}
