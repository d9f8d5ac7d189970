using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Handles applying zip file updates to current version
    /// </summary>
    public interface IUpdateProvider : IFileRepository
    {
        /// <summary>
        /// An update package is built in steps: reset, append buffers, then save.
        /// </summary>
        GenericResponse ResetUpdateFile();
        GenericResponse BuildUpdateFile(IEnumerable<byte> buffer);
        GenericResponse SaveUpdateFile();
        GenericResponse RestoreFileRelative(string relPath);
    }
}
