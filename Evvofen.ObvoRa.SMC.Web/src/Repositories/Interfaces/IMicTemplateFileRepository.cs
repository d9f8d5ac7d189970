/*
 * Extends the chunked file repository with mic template images (standard and vertical), template
 * XML per ID, and packaging of touch mic files. Image uploads reuse the inherited chunk members
 * and are closed by the End methods.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IMicTemplateFileRepository : IFileRepository
    {
        /// <summary>
        /// Returns the standard image bytes; GetMicTemplateVerticalImage is the separate vertical
        /// counterpart.
        /// </summary>
        byte[] GetMicTemplateImage(int micTemplateId);
        byte[] GetMicTemplateVerticalImage(int micTemplateId);
        GenericResponse EndMicTemplateImageUpload(int micTemplateId);
        GenericResponse EndMicTemplateVerticalImageUpload(int micTemplateId);
        GenericResponse SaveMicTemplateXml(int templateId, XElement el);
        XElement LoadMicTemplateXml(int templateId);

        /// <summary>
        /// Packages xml and image files for touch mic templates for uploading to hub
        /// </summary>
        GenericResponse PackageTouchMicFiles(IEnumerable<int> templateIds, IEnumerable<XElement> templateXml,
            IEnumerable<XElement> verticalXml);
    }
}
