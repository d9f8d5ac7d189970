/*
 * Builds request messages for the device's file endpoints: GET or DELETE on /files for the whole
 * collection, or on /files/{filename} for a single entry.
 */
using System;
using System.Net.Http;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages
{
    public static class FileTransferMessages
    {
        public static TitanOneRequestMessage CreateGetAllFiles()
        {
            return new TitanOneRequestMessage(HttpMethod.Get, $"/files");
        }

        /// <summary>
        /// The filename is inserted into the path exactly as passed in; no encoding is applied
        /// here.
        /// </summary>
        public static TitanOneRequestMessage GetFile(String filename)
        {
            return new TitanOneRequestMessage(HttpMethod.Get, $"/files/{ filename }");
        }

        public static TitanOneRequestMessage CreateDeleteAllFiles()
        {
            return new TitanOneRequestMessage(HttpMethod.Delete, $"/files");
        }

        public static TitanOneRequestMessage DeleteFile(String filename)
        {
            return new TitanOneRequestMessage(HttpMethod.Delete, $"/files/{ filename }");
        }
    }
}
