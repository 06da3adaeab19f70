using System;
using System.ComponentModel;

namespace FastReport.BG.Utils
{
    /// <summary>
    /// Converts values to and from invariant strings through their type converters.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// Converts a value to its invariant string form; null gives an empty string.
        /// </summary>
        public static string ToString(object value)
        {
            if (value == null)
                return "";
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        /// <summary>
        /// Converts an invariant string back to a value of the specified type.
        /// </summary>
        public static object FromString(Type type, string value)
        {
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
        }
    }
}
