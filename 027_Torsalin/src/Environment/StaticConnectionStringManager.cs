/*
 * Returns the connection string given at construction, unchanged, on every call, with no lookup or
 * validation.
 */
using Torsalin.Interfaces.Environment;
using System;

namespace Torsalin.Environment
{
    public class StaticConnectionStringManager : IConnectionStringsManager
    {
        private string connectionString;

        public StaticConnectionStringManager(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string GetConnectionString()
        {
            return (connectionString);
        }
    }
}
