/*
 * Holds a dotted version of up to four parts as strings and orders versions part by part. A part
 * is compared as a number where both sides parse as integers, and as ordinal text otherwise. Parse
 * fills the parts from a string, ToString joins the non-blank ones back, and the Int properties
 * give parsed views over the same strings. The four comparison operators all go through CompareTo.
 */
using System;
using System.Linq;

namespace Evvofen.ObvoRa.Devices
{
    public class DeviceVersion : IComparable<DeviceVersion>, IComparable
    {
        public String Major { get; set; }

        /// <summary>
        /// Returns null when Major is null or not an integer, and setting null clears Major;
        /// MinorInt, PatchInt and BuildInt work the same way.
        /// </summary>
        public Int32? MajorInt
        {
            get
            {
                if (Int32.TryParse(Major, out var result))
                {
                    return result;
                }

                return null;
            }
            set => Major = value?.ToString();
        }

        public String Minor { get; set; }

        public Int32? MinorInt
        {
            get
            {
                if (Int32.TryParse(Minor, out var result))
                {
                    return result;
                }

                return null;
            }
            set => Minor = value?.ToString();
        }

        public String Patch { get; set; }

        public Int32? PatchInt
        {
            get
            {
                if (Int32.TryParse(Patch, out var result))
                {
                    return result;
                }

                return null;
            }
            set => Patch = value?.ToString();
        }

        public String Build { get; set; }

        public Int32? BuildInt
        {
            get
            {
                if (Int32.TryParse(Build, out var result))
                {
                    return result;
                }

                return null;
            }
            set => Build = value?.ToString();
        }

        /// <summary>
        /// Empty segments are dropped before parts are assigned, so "1..2" gives Major 1 and Minor
        /// 2, and segments past the fourth are ignored. A null or empty string gives a version with
        /// every part null.
        /// </summary>
        public static DeviceVersion Parse(String version)
        {
            String[] versionParts = (version ?? String.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var result = new DeviceVersion();

            if (versionParts.Length >= 1)
            {
                result.Major = versionParts[0];
            }

            if (versionParts.Length >= 2)
            {
                result.Minor = versionParts[1];
            }

            if (versionParts.Length >= 3)
            {
                result.Patch = versionParts[2];
            }

            if (versionParts.Length >= 4)
            {
                result.Build = versionParts[3];
            }

            return result;
        }

        public override String ToString()
        {
            // Blank parts are skipped rather than kept as empty places, so Major 1, Minor null,
            // Patch 3 prints as 1.3; each kept part is trimmed.
            return String.Join(".", new[] { Major, Minor, Patch, Build }.Where(p => !String.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }

        /// <summary>
        /// Anything that is not a DeviceVersion, including null, sorts before this instance.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            if (obj is DeviceVersion otherVersion)
            {
                return this.CompareTo(otherVersion);
            }

            return 1;
        }

        #region IComparer

        /// <summary>
        /// Parts are compared in order, and the first difference decides. Numbers are used only if
        /// both sides parse: 10 against 9 gives greater, and TryParse accepts surrounding spaces,
        /// so " 3" equals "3". Otherwise ordinal text decides, where "10a" sorts before "9" because
        /// '1' is below '9', and a null part sorts before any text.
        /// </summary>
        public Int32 CompareTo(DeviceVersion other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (other is null)
            {
                return 1;
            }

            Int32 majorResult;

            Int32 major, otherMajor;

            if (Int32.TryParse(this.Major, out major) && Int32.TryParse(other.Major, out otherMajor))
            {
                majorResult = major.CompareTo(otherMajor);
            }
            else
            {
                majorResult = String.Compare(this.Major, other.Major, StringComparison.Ordinal);
            }

            if (majorResult != 0)
            {
                return majorResult;
            }

            Int32 minorResult;

            Int32 minor, otherMinor;

            if (Int32.TryParse(this.Minor, out minor) && Int32.TryParse(other.Minor, out otherMinor))
            {
                minorResult = minor.CompareTo(otherMinor);
            }
            else
            {
                minorResult = String.Compare(this.Minor, other.Minor, StringComparison.Ordinal);
            }

            if (minorResult != 0)
            {
                return minorResult;
            }

            Int32 patchResult;

            Int32 patch, otherPatch;

            if (Int32.TryParse(this.Patch, out patch) && Int32.TryParse(other.Patch, out otherPatch))
            {
                patchResult = patch.CompareTo(otherPatch);
            }
            else
            {
                patchResult = String.Compare(this.Patch, other.Patch, StringComparison.Ordinal);
            }

            if (patchResult != 0)
            {
                return patchResult;
            }

            // Applies the same numeric-or-text rule to Build, with the text fallback checked
            // first.
            if (!Int32.TryParse(this.Build, out Int32 build) ||
                !Int32.TryParse(other.Build, out Int32 otherBuild))
            {
                return String.Compare(this.Build, other.Build, StringComparison.Ordinal);
            }

            return build.CompareTo(otherBuild);
        }

        /// <summary>
        /// A null left operand throws NullReferenceException, while a null right operand counts as
        /// smaller; the other three operators behave the same way.
        /// </summary>
        public static bool operator >(DeviceVersion operand1, DeviceVersion operand2)
        {
            return operand1.CompareTo(operand2) > 0;
        }
        public static bool operator <(DeviceVersion operand1, DeviceVersion operand2)
        {
            return operand1.CompareTo(operand2) < 0;
        }

        public static bool operator >=(DeviceVersion operand1, DeviceVersion operand2)
        {
            return operand1.CompareTo(operand2) >= 0;
        }

        public static bool operator <=(DeviceVersion operand1, DeviceVersion operand2)
        {
            return operand1.CompareTo(operand2) <= 0;
        }

        #endregion
    }
}
