using System;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text.RegularExpressions;

namespace Evvofen.GUI.Tools.DataAnnotations
{
    /// <summary>
    /// The value must be an IPv4 (four dotted numbers) or IPv6 address. Empty passes only when
    /// AllowEmptyIp is set and Required is not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IpAddressAttribute : ValidationAttribute
    {
        public bool AllowEmptyIp { get; set; }

        public bool Required { get; set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var text = value?.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                if (AllowEmptyIp && !Required)
                    return ValidationResult.Success;
                return new ValidationResult(string.Format("{0} requires an IP address", validationContext.DisplayName), new[] { validationContext.MemberName });
            }

            IPAddress address;
            if (IPAddress.TryParse(text, out address) && (text.Contains(":") || text.Split('.').Length == 4))
                return ValidationResult.Success;

            return new ValidationResult(string.Format("{0} is not a valid IP address", validationContext.DisplayName), new[] { validationContext.MemberName });
        }
    }

    /// <summary>
    /// Only letters, digits and underscores, and at least one of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredLettersNumbersUnderscoreAttribute : ValidationAttribute
    {
        private static readonly Regex Allowed = new Regex("^[A-Za-z0-9_]+$");

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var text = value as string;
            if (text != null && Allowed.IsMatch(text))
                return ValidationResult.Success;
            return new ValidationResult(string.Format("{0} must contain only letters, numbers and underscores", validationContext.DisplayName), new[] { validationContext.MemberName });
        }
    }

    /// <summary>
    /// Length of a password typed on the XAR front panel LCD: 1 to 16 characters (one LCD line).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XarLCDPasswordStringLengthAttribute : StringLengthAttribute
    {
        public XarLCDPasswordStringLengthAttribute() : base(16)
        {
            MinimumLength = 1;
        }
    }

    /// <summary>
    /// The field is refreshed when the named property of the owning object changes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public sealed class IfOwnerHasChangedAttribute : Attribute
    {
        public IfOwnerHasChangedAttribute(string ownerPropertyName)
        {
            OwnerPropertyName = ownerPropertyName;
        }

        public string OwnerPropertyName { get; }
    }

    /// <summary>
    /// A change of this property is sent to the device only once the connection is up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AsyncPropertyChangedWaitForConnectAttribute : Attribute
    {
    }

    /// <summary>
    /// The field shows a choice of the values listed by the named property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DisplayValueChoiceAttribute : Attribute
    {
        public DisplayValueChoiceAttribute(string choicesPropertyName)
        {
            ChoicesPropertyName = choicesPropertyName;
        }

        public string ChoicesPropertyName { get; }
    }

    /// <summary>
    /// The field's choices are generated from the values of the property's type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class GenerateDisplayValueChoiceAttribute : Attribute
    {
    }

    /// <summary>
    /// The field reads its value again whenever the object raises a change.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SelfRefreshAttribute : Attribute
    {
    }

    /// <summary>
    /// The field is bound through a converter that turns null into a value the editor accepts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class UseToNotNullConverterAttribute : Attribute
    {
    }

    /// <summary>A field sized for a whole number.</summary>
    public sealed class IntegerFieldAttribute : FieldSizeAttribute
    {
        public IntegerFieldAttribute() : base(100) { }
    }

    /// <summary>A field sized for a short text.</summary>
    public sealed class ShortFieldAttribute : FieldSizeAttribute
    {
        public ShortFieldAttribute() : base(150) { }
    }
}
