/*
 * Declares a marker attribute with no data that can be applied only to properties.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace Evvofen.GUI.Tools.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class AdvancedPropertyAttribute : Attribute
    {
        public AdvancedPropertyAttribute()
        {

        }
    }
}
