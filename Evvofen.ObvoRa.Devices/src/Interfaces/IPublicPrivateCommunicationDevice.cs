/*
 * An internal contract for a device's key handling. It can delete a key, read the live public key
 * as PEM, store a PEM, and report whether key authentication is enabled.
 */
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Interfaces
{
    internal interface IPublicPrivateCommunicationDevice
    {
        System.Threading.Tasks.Task<bool> DeleteKeyAsync();
        Task<String> GetLivePublicKeyPemAsync();
        void SetStoredPublicKeyPem(string PEM);
        Task<bool> GetKeyAuthEnabledAsync();
    }
}
