using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Provides generic image file download/upload capabilities using the generic chunked file repository services
    /// </summary>
    public interface IImageFileRepository : IFileRepository
    {
        /// <summary>
        /// Prepares for downloading a generic image file
        /// </summary>
        /// <param name="fileName">The file name ex: "Background.jpg"</param>
        GenericResponse BeginImageFileDownload(string fileName);

        /// <summary>
        /// Fired when the upload is finished to save the file on the server
        /// </summary>
        /// <param name="fileName">The file name ex: "background.jpg"</param>
        GenericResponse EndAlertImageUpload(string fileName);

        /// <summary>
        /// Gets the bytes from the file with the specified name. Ex: Background.jpg
        /// </summary>
        byte[] GetNamedImage(string fileName);
    }
}
