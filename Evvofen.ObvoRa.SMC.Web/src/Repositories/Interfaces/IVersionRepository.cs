/*
 * Asynchronously returns a list of VersionInfo entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IVersionRepository
    {
        Task<List<VersionInfo>> GetVersionsAsync();
    }
}
