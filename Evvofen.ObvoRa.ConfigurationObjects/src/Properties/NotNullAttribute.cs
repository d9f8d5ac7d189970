/*
 * Empty marker attribute for methods, properties, fields, parameters and delegates; it carries no
 * logic itself.
 */
using System;

namespace Evvofen.ObvoRa.ConfigurationObjects.Properties
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
