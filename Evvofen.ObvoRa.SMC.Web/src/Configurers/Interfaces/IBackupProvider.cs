/*
 * Declares backup operations: listing backup paths and the backup root, creating message or
 * configuration backups that return a path, reading all configuration for a system type, and
 * restoring from an XML element or a file path.
 */
using Evvofen.ObvoRa.SMC.Web.Entities;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{ 
    public interface IBackupProvider
    {
        List<string> GetBackupPaths();
        string BackupMessagesAndReturnPath();
        string BackupConfigAndReturnPath(string sysType);
        string GetAllConfig(string sysType);
        string GetBackupRootPath();
        string CreateMessagesBackupNow();
        GenericResponse RestoreConfigBackupXml(XElement configEl);
        GenericResponse RestoreConfig(string filePath);
        GenericResponse RestoreTakes(string filePath);
    }
}
