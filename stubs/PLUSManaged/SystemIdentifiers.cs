// Stand-in for SoftwareKey's licensing SDK: system identifiers and the algorithms that read them
// from this computer (network cards, disk volumes, computer name, BIOS UUID, processor).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace com.softwarekey.Client.Licensing
{
    public class SystemIdentifier
    {
        public SystemIdentifier(string type, string value)
        {
            Type = type;
            Value = value;
        }

        public string Type { get; }
        public string Value { get; }

        public override bool Equals(object obj) => obj is SystemIdentifier other && other.Type == Type && other.Value == Value;
        public override int GetHashCode() => (Type + "|" + Value).GetHashCode();
    }

    public abstract class SystemIdentifierAlgorithm
    {
        protected abstract string Type { get; }
        protected abstract IEnumerable<string> ReadValues();

        public List<SystemIdentifier> GetIdentifiers()
        {
            try
            {
                return ReadValues().Where(v => !string.IsNullOrWhiteSpace(v)).Distinct()
                    .Select(v => new SystemIdentifier(Type, v.Trim())).ToList();
            }
            catch (Exception)
            {
                return new List<SystemIdentifier>();
            }
        }
    }

    public class NicIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        protected override string Type => "NicIdentifier";

        protected override IEnumerable<string> ReadValues() =>
            NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString());
    }

    public enum HardDiskVolumeSerialFilterType
    {
        SystemVolume,
        ExcludeRemovable
    }

    public class HardDiskVolumeSerialIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        private readonly HardDiskVolumeSerialFilterType filter;

        public HardDiskVolumeSerialIdentifierAlgorithm(HardDiskVolumeSerialFilterType filter)
        {
            this.filter = filter;
        }

        protected override string Type => "HardDiskVolumeSerialIdentifier";

        // No volume serial is readable without privileges here: the drive's root, format and size stand for it.
        protected override IEnumerable<string> ReadValues()
        {
            var systemRoot = Path.GetPathRoot(Environment.SystemDirectory);
            if (string.IsNullOrEmpty(systemRoot))
                systemRoot = "/";
            return DriveInfo.GetDrives()
                .Where(d => d.IsReady && (filter == HardDiskVolumeSerialFilterType.SystemVolume
                    ? d.RootDirectory.FullName == systemRoot
                    : d.DriveType == DriveType.Fixed))
                .Select(d => d.RootDirectory.FullName + ":" + d.DriveFormat + ":" + d.TotalSize);
        }
    }

    public class ComputerNameIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        protected override string Type => "ComputerNameIdentifier";
        protected override IEnumerable<string> ReadValues() => new[] { Environment.MachineName };
    }

    public class BiosUuidIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        protected override string Type => "BiosUuidIdentifier";
        protected override IEnumerable<string> ReadValues() => new[] { File.ReadAllText("/sys/class/dmi/id/product_uuid") };
    }

    public enum ProcessorIdentifierAlgorithmTypes
    {
        ProcessorId,
        ProcessorModelInfo,
        ProcessorFeatureInfo,
        Level1_BrandString,
        Level1_IdString,
        SystemModel
    }

    public class ProcessorIdentifierAlgorithm : SystemIdentifierAlgorithm
    {
        private readonly ProcessorIdentifierAlgorithmTypes[] types;

        public ProcessorIdentifierAlgorithm(params ProcessorIdentifierAlgorithmTypes[] types)
        {
            this.types = types;
        }

        protected override string Type => "ProcessorIdentifier";

        // One identifier from the processor description lines (/proc/cpuinfo) the asked types name.
        protected override IEnumerable<string> ReadValues()
        {
            var keys = new[] { "model name", "vendor_id", "cpu family", "model", "flags" };
            var lines = File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0)
                .Where(l => keys.Contains(l.Split(':')[0].Trim()));
            return new[] { string.Join(";", types) + "=" + string.Join(";", lines.Select(l => l.Split(':')[1].Trim())) };
        }
    }
}
