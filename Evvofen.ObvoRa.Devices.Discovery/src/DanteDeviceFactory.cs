/*
 * Turns a discovered Dante device record into a device object the rest of the program can use.
 * GenerateDanteDevice first checks its inputs, then picks a concrete class by matching the
 * record's model name exactly against the constants below. It then fills in the address, DHCP,
 * MAC, online and version details from the record's first network interface and manufacturer data.
 * Models with no dedicated class, and records with no model name, become GenericDanteDevice.
 */
using System;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.ObvoRa.Devices.Dante.Obsania;
using Evvofen.ObvoRa.Devices.Dante;
using Evvofen.ObvoRa.Devices.Dante.IPCSD;

namespace Evvofen.ObvoRa.Devices.Discovery
{
  public static class DanteDeviceFactory
  {
    /// <summary>
    /// Model names as the device reports them, matched by exact, case-sensitive string comparison
    /// in the switch below, so any difference in spacing or case falls through to the generic
    /// default.
    /// </summary>
    public const string ModelNameAL003M = "AL003M PoE Amp";
    public const string ModelNameDA22SYS = "DA-22SYS Speaker";
    public const string ModelNameDA63 = "DA-63 Speaker";
    public const string ModelNameDAPM8GD = "DA-PM8GD Speaker";
    public const string ModelNameDAAPX = "DA-APX Speaker";
    public const string ModelNameNA1542 = "EVVOFEN 2X4W Amp Dante-Enabled";
    public const string ModelName5450CS = "EVVOFEN 5450CS Mic Station";
    public const string ModelNameIPCSDT = "IPCSDTOUCH";
    public const string ModelName5404CS = "EVVOFEN 5404CS Mic Station";
    public const string ModelNameIPCSD1 = "EVVOFEN 5401CS Mic Station";
    public const string ModelNameMultiButtonMic = "IP Multi Button Mic Station";
    public const string ModelNameNA1581 = "EVVOFEN 1X8W Amp Dante-Enabled";
    /// <summary>
    /// Some models come in two spellings, with and without a space (for example "IPUSBD16" and
    /// "IPUSBD 16"), and both map to the same class.
    /// </summary>
    public const string ModelNameIPUsbD16 = "IPUSBD16";
    public const string ModelNameIPUsbD16_2 = "IPUSBD 16";
    public const string ModelNameIPUsbD8 = "IPUSBD8";
    public const string ModelNameIPUsbD8_2 = "IPUSBD 8";
    public const string ModelNameAio1544D = "EVVOFEN1544AIO-D";
    public const string ModelNameAio1544DAlt = "EVVOFEN 1544AIO-D";
    public const string ModelNameDanteDab = "EVVOFEN Digital Audio Bridge DD 16 16";
    public const string ModelNameDnaAChannels = "DNA 7800 A Chans";
    public const string ModelNameDnaBChannels = "DNA 7800 B Chans";
    public const string ModelNameASI5751 = "IPPCID32";
    public const string ModelNameFS4DB = "FS-4D-B";
    public const string ModelNameFS4DW = "FS-4D-W";
    public const string ModelNameFS6DB = "FS-6D-B";
    public const string ModelNameFS6DW = "FS-6D-W";
    public const string ModelNameFP6DB = "FP-6D-B";
    public const string ModelNameFP6DW = "FP-6D-W";
    public const string ModelNameFP8DB = "FP-8D-B";
    public const string ModelNameFP8DW = "FP-8D-W";
    public const string ModelNameFC8D = "FC-8D";
    public const string ModelNameFC6D = "FC-6D";
    public const string ModelNameFC4D = "FC-4D";

    /// <summary>
    /// The service path and the device name go to every constructor, so both must be present before
    /// any object is built.
    /// </summary>
    public static IDevice GenerateDanteDevice(string danteServicePath, DanteDevice device)
    {
      // A path that is only whitespace is rejected as well, even though the exception type reports
      // it as null.
      if (string.IsNullOrWhiteSpace(danteServicePath))
      {
        throw new ArgumentNullException(nameof(danteServicePath));
      }

      // A device without a name is rejected here because every branch of the switch passes the
      // name to its constructor.
      if (string.IsNullOrWhiteSpace(device.Name))
      {
        throw new ArgumentException($"Device does not have a name", nameof(device));
      }

      GenericDanteDevice genericDanteDevice;
      // When Manufacturer or ModelName is null, the switch value is null and matches no case, so
      // control goes to the default branch and produces a generic device.
      switch (device.Manufacturer?.ModelName)
      {
        // Reaching any named case means ModelName was non-null, so Manufacturer is non-null too,
        // and the plain member access to device.Manufacturer.Manufacturer in the constructors
        // below cannot hit a null Manufacturer.
        case ModelNameAL003M:
          genericDanteDevice = device.Manufacturer?.FirmwareVersion == "1.1.10"
            ? new AL003M(danteServicePath, device.Name, device.Manufacturer.Manufacturer)
            : new AL003M(danteServicePath, device.Name, device.Manufacturer.Manufacturer);
          break;
        case ModelNameDA22SYS:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // Da22Sys (Obsania) stays out of the build: generic device
          break;
        case ModelNameDA63:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // Da63 (Obsania) stays out of the build: generic device
          break;
        case ModelNameDAPM8GD:
          genericDanteDevice = new DaPm8Gd(danteServicePath, device.Name, device.Manufacturer.Manufacturer);
          break;
        case ModelNameDAAPX:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // DaApx (Obsania) stays out of the build: generic device
          break;
        case ModelNameNA1542:
          genericDanteDevice = new NA1542D(danteServicePath, device.Name);
          break;
        case ModelNameNA1581:
          genericDanteDevice = new NA1581D(danteServicePath, device.Name);
          break;
        // Stacked case labels share one constructor. Here both mic station names get the generic
        // class, while 5401CS and 5404CS get their own classes below.
        case ModelName5450CS:
        case ModelNameIPCSDT:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name);
          break;
        case ModelNameIPCSD1:
          genericDanteDevice = new IPCSD1(danteServicePath, device.Name);
          break;
        case ModelName5404CS:
        case ModelNameMultiButtonMic:
          genericDanteDevice = new IPCSD4(danteServicePath, device.Name);
          break;
        // Five names, including both spellings of the 8 and 16 variants and the IPPCID32 name, all
        // produce an IpUsbD.
        case ModelNameIPUsbD16:
        case ModelNameIPUsbD8_2:
        case ModelNameASI5751:
        case ModelNameIPUsbD8:
        case ModelNameIPUsbD16_2:
          genericDanteDevice = new IpUsbD(danteServicePath, device.Name);
          break;
        case ModelNameAio1544DAlt:
        case ModelNameAio1544D:
          genericDanteDevice = new Aio1544D(danteServicePath, device.Name);
          break;
        case ModelNameDanteDab:
          genericDanteDevice = new DanteDab(danteServicePath, device.Name);
          break;
        case ModelNameDnaAChannels:
        case ModelNameDnaBChannels:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name);
          break;
        case ModelNameFC8D:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FC8D (Obsania) stays out of the build: generic device
          break;
        case ModelNameFC6D:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FC6D (Obsania) stays out of the build: generic device
          break;
        case ModelNameFC4D:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FC4D (Obsania) stays out of the build: generic device
          break;
        case ModelNameFS4DB:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FS4DB (Obsania) stays out of the build: generic device
          break;
        case ModelNameFS4DW:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FS4DW (Obsania) stays out of the build: generic device
          break;
        case ModelNameFS6DB:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FS6DB (Obsania) stays out of the build: generic device
          break;
        case ModelNameFS6DW:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FS6DW (Obsania) stays out of the build: generic device
          break;
        case ModelNameFP6DB:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FP6DB (Obsania) stays out of the build: generic device
          break;
        case ModelNameFP6DW:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FP6DW (Obsania) stays out of the build: generic device
          break;
        case ModelNameFP8DB:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FP8DB (Obsania) stays out of the build: generic device
          break;
        case ModelNameFP8DW:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name); // FP8DW (Obsania) stays out of the build: generic device
          break;
        // Any model name not listed above, for example "ipusbd16" in lower case, ends up here.
        default:
          genericDanteDevice = new GenericDanteDevice(danteServicePath, device.Name);
          break;
      }
      // Every network value comes from the first entry in NetworkInterfaces; any other interfaces
      // are ignored. The IP address has no fallback, so a null or malformed string makes
      // IPAddress.Parse throw and no device is returned.
      genericDanteDevice.IP = System.Net.IPAddress.Parse(device.NetworkInterfaces[0].NetworkSettings.IpAddress);
      genericDanteDevice.DanteModelName = device.Manufacturer?.ModelName;
      // The record stores whether DHCP is disabled, so the flag is inverted to give DhcpEnabled.
      genericDanteDevice.DhcpEnabled = !device.NetworkInterfaces[0].DhcpDisabled;
      genericDanteDevice.Gateway = System.Net.IPAddress.Parse(device.NetworkInterfaces[0].NetworkSettings.Gateway ?? "0.0.0.0");
      // The device is marked online with the current local time, since it has just been found by
      // discovery.
      genericDanteDevice.IsOnline = true;
      genericDanteDevice.LastResponse = DateTime.Now;
      genericDanteDevice.Mac = device.NetworkInterfaces[0].MacAddress;
      genericDanteDevice.SubnetMask = System.Net.IPAddress.Parse(device.NetworkInterfaces[0].NetworkSettings.Netmask ?? "0.0.0.0");
      // The version text comes from the null-conditional ModelVersion, so it can be null when
      // Manufacturer is missing. How that case is handled is left to DeviceVersion.Parse.
      genericDanteDevice.Version = DeviceVersion.Parse(device.Manufacturer?.ModelVersion);

      return genericDanteDevice;
    }

  }
}
