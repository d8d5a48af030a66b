/*
 * Picks a database connection string according to the "EnvironmentFactory" app setting. The two
 * repository test modes get fixed strings written inline, while every other mode, and a missing
 * setting, reads its string through IniConnectionStringsManager.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;

namespace Torsalin.Environment
{
    public class ConnectionStringsManager : Torsalin.Interfaces.Environment.IConnectionStringsManager
    {
        public string GetConnectionString()
        {
            string factoryType = ConfigurationManager.AppSettings["EnvironmentFactory"];

            string result;

            // A null setting matches no case label and falls to default.
            switch (factoryType)
            {
                case "RepositoriesUnitTest":
                    result = "Data Source=.;Initial Catalog=TorsalinDataMigrationPBv63;User ID=sa;Password=<password>";
                    break;
                case "RepositoriesIntegrationTest":
                    result = "Data Source=.;Initial Catalog=MDM_Integration_v63;User ID=sa;Password=<password>";
                    break;
                // This case, the next one and default all produce the same result.
                case "ServicesIntegrationTest":

                    result = 
                        new IniConnectionStringsManager().GetConnectionString();

                    break;
                case "ServicesIntegrationTestWithDB":
                    result = 
                        new IniConnectionStringsManager().GetConnectionString();
                            
                    break;
                default:
                    result =
                        new IniConnectionStringsManager().GetConnectionString();
                    break;
            }

            return result;
        }
    }
}
