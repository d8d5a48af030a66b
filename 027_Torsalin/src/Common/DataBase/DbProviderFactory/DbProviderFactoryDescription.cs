using System;
using System.Data;

namespace Torsalin.Common.DataBase.DbProviderFactory
{
    /// <summary>
    /// Дескриптор провайдера.
    /// </summary>
    public class DbProviderFactoryDescription
    {
        /// <summary>
        /// Название.
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Invariant-имя.
        /// </summary>
        public String Invariant { get; set; }

        /// <summary>
        /// Краткое описание.
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// Тип.
        /// </summary>
        public String Type { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public DbProviderFactoryDescription()
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="name">Название.</param>
        /// <param name="description">Краткое описание.</param>
        /// <param name="invariant">Invariant-имя.</param>
        /// <param name="type">Тип.</param>
        public DbProviderFactoryDescription(String name, String description, String invariant, String type)
        {
            // No checks are made here, so null values are stored as given.
            Name = name;
            Description = description;
            Invariant = invariant;
            Type = type;
        }

        /// <summary>
        /// Column names match those of the table returned by DbProviderFactories.GetFactoryClasses.
        /// A missing column throws ArgumentException, and a DBNull value fails the string cast with
        /// InvalidCastException.
        /// </summary>
        internal DbProviderFactoryDescription(DataRow row)
        {
            Name = (string)row["Name"];
            Description = (string)row["Description"];
            Invariant = (string)row["InvariantName"];
            Type = (string)row["AssemblyQualifiedName"];
        }        
    }
}
