/*
 * Reads enum members by reflection: two GetValues overloads return every constant of an enum type,
 * either as an ObservableCollection or as boxed objects, and GetDisplayName resolves the label of
 * one value from its DisplayAttribute, sending resource-backed names through LookupResource.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace Evvofen.Discover.Converters
{
    public static class EnumHelper
    {
        /// <summary>
        /// Throws ArgumentException when T is not an enum, and returns a collection that can be
        /// bound directly.
        /// </summary>
        public static ObservableCollection<T> GetValues<T>()
        {
            var type = typeof(T);
            if(!type.IsEnum) throw new ArgumentException("Type '" + type.Name + "' is not an enum");

            var list = new ObservableCollection<T>();
            // IsLiteral keeps the constant fields and drops the enum's non-constant instance field
            // value__, which GetFields also returns.
            var fields = type.GetFields().Where(field => field.IsLiteral);
            foreach (var field in fields)
            {
                var value = field.GetValue(type);
                list.Add((T)value);
            }

            return list;
        }
        public static object[] GetValues(Type enumType)
        {
            if (!enumType.IsEnum) throw new ArgumentException("Type '" + enumType.Name + "' is not an enum");
            var fields = enumType.GetFields().Where(field => field.IsLiteral);
            return fields.Select(field => field.GetValue(enumType)).ToArray();
        }

        public static string GetDisplayName<T>(T value)
        {
            // A value that matches no named constant, such as an undefined number, finds no field,
            // so fi is null and the method falls through to ToString.
            var fi = value.GetType().GetField(value.ToString());
            var attributes = fi?.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];

            if (attributes != null && attributes.Length > 0 && attributes[0].ResourceType != null)
                return LookupResource(attributes[0].ResourceType, attributes[0].Name);

            return (attributes != null && attributes.Length > 0)
                ? attributes[0].Name
                : value.ToString();
        }

        /// <summary>
        /// Uses the first public or non-public static property of type ResourceManager on the
        /// resource type, and returns the key itself only when the type has no such property.
        /// </summary>
        private static string LookupResource(Type resourceManagerProvider, string resourceKey)
        {
            foreach (var staticProperty in resourceManagerProvider.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (staticProperty.PropertyType != typeof(ResourceManager))
                    continue;

                var resourceManager = (ResourceManager)staticProperty.GetValue(null, null);
                return resourceManager.GetString(resourceKey);
            }

            return resourceKey; // Fallback with the key name
        }
    }
}
