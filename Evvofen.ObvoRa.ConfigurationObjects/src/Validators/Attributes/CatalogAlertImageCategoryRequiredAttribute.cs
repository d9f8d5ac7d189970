using System;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	/// <summary>
	/// The catalog image choice needs a category: fails while the named category property of the
	/// object is empty.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class CatalogAlertImageCategoryRequiredAttribute : ValidationAttribute
	{
		public CatalogAlertImageCategoryRequiredAttribute(string categoryPropertyName)
		{
			CategoryPropertyName = categoryPropertyName;
		}

		public string CategoryPropertyName { get; }

		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			var property = validationContext.ObjectType.GetProperty(CategoryPropertyName);
			if (property == null)
				return new ValidationResult(string.Format("{0} is not a property of {1}", CategoryPropertyName, validationContext.ObjectType.Name));

			if (property.GetValue(validationContext.ObjectInstance, null) == null)
				return new ValidationResult("Must provide a category", new[] { validationContext.MemberName });

			return ValidationResult.Success;
		}
	}
}
