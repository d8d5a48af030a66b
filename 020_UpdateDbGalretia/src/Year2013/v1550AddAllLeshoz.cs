/*
 * Registers migration number 1550 with the migrator framework and supplies its name, creation date
 * and description for the framework to read through the IMigration properties.
 */
using System;
using ELNOVIK.Migrator.Framework;

namespace UpdateDb.Galretia.Year2013
{
	[Migration(1550)]
	public partial class v1550AddAllLeshoz : IMigration
	{
		public string Name { get { return "Добавление всех лесничеств"; } }
		public DateTime DateCreate { get { return new DateTime(2013, 3, 13); } }
		public string Description { get { return "<Описание>"; } }

		public void Up()
		{
			
		}

		public void Down()
		{
			
		}
				
	}
}
