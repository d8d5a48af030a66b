/*
 * Authorisation contract that also registers, removes and exposes IAuthorisation instances keyed
 * by data source string.
 */
using System.Collections.Generic;
using Torsalin.Common.Querying;

namespace Torsalin.Server.Services.Permission {
    public interface IAuthorisationManager : IAuthorisation {
        void AddIAuthorisation(string dataSource, IAuthorisation authorisation);
        void RemoveIAuthorisation(string dataSource);
        Dictionary<string, IAuthorisation> Authorisations { get; }
    }
}
