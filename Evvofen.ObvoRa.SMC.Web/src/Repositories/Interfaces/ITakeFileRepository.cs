/*
 * Extends the chunked file repository for take files: download setup, duration, upload completion,
 * volume scaling, pushing takes to a system and listing locations.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface ITakeFileRepository : IFileRepository
    {
        GenericResponse BeginTakeFileDownload(string fileName, TakeTypes takeType);
        TimeSpan GetTakeFileDuration(string fileName);
        GenericResponse EndTakeFileUpload(int systemNumber, string fileName, TakeTypes takeType);
        /// <summary>
        /// The scale factor is a float multiplier applied to the named file.
        /// </summary>
        GenericResponse AdjustTakeFileVolume(string fileName, float scaleFactor);
        GenericResponse PushAllTakes(int systemNumber);
        List<string> GetTakeLocations();

    }
}
