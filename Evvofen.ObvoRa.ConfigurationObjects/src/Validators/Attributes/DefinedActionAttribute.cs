/*
 * Validation attribute for a property that must hold a fully defined VACSAction. A value fails
 * when it is not a VACSAction or its Type is still ActionTypes.Definition; otherwise the base
 * ValidateObjectAttribute check decides.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class DefinedActionAttribute : ValidateObjectAttribute
	{
		protected override ValidationResult IsValid(object value, ValidationContext validationContext)
		{
			var action = value as VACSAction;
			// Null also fails here, reported under the display name.
			if (action == null)
				return new ValidationResult(@"Must be of type VACSAction", new[] {validationContext.DisplayName});

			// This failure is keyed by the member name, not the display name.
			if(action.Type == ActionTypes.Definition)
				return new ValidationResult(string.Format(ApplicationStrings.ErrorParams_MustBeFullyDefined, validationContext.DisplayName), new[] { validationContext.MemberName});

			return base.IsValid(value, validationContext);

			}
	}
}
