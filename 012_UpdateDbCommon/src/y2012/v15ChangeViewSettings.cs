using System.Linq;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Common.y2012
{
    /// <summary>
    /// Redefines dbo._Settings as a view over Common.Adjustment, renaming the columns to the old
    /// settings names.
    /// </summary>
    [Migration(15)]
    public class v15ChangeViewSettings: IMigration
    {
		/// <summary>
		/// Интерфейс для работы с БД
		/// </summary>
		public ITransformationProvider Database { get; set; }


		/// <summary>
		/// Описание действия от лица пользователя
		/// </summary>
        public string Name
        {
			get { return "Изменение работы представления dbo._Settings."; }
        }


		/// <summary>
		/// Действие, выполняемое миграцией при обновлении БД
		/// </summary>
		public void Apply()
		{
            // The view is altered only if it exists; it is never created. ALTER VIEW must start
            // its own batch, so it goes through exec.
            Database.ExecuteNonQuery(
				  @"
				  IF OBJECT_ID (N'dbo._Settings', N'V') IS NOT NULL
				  exec ('alter view [dbo].[_Settings]  as
				  select SubSystem as set_id,
						 KeyName as cName,
						 Value as cValue,
						 TypeName as cValueType from [Common].[Adjustment]')
				GO
				");
		}


		/// <summary>
		/// Действие, выполняемое миграцией при откате изменений
		/// </summary>
		public void Revert()
		{			
		}
    }
}
