/*
 * Defines chunked file transfer: an upload is begun and then fed byte chunks with a count, and a
 * download is read by offset. Other members resolve the physical path, load a file and delete a
 * file by relative path.
 */
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IFileRepository
    {
        GenericResponse BeginLargeFileUpload();
        GenericResponse UploadLargeFileBytes(byte[] bytes, int count);
        byte[] DownloadLargeFile(int offset);
        string GetPhysicalPath();
        string LoadFile(string path);
        string SavePrintScreen(string htmlString);
        GenericResponse DeleteFileRelative(string relativePath);
    }
}
