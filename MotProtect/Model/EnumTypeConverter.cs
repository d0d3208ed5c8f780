/*
 * Converts enum values to their localized resource text and parses such text back, leaving other
 * types, and text that matches no value, to EnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using MotProtect.Properties;

namespace MotProtect.Model
{
    /// <summary>
    /// Shows each enum value as the resource string its ResourceDescription names, in the current
    /// culture, and turns such a string back into the value.
    /// </summary>
    public class EnumTypeConverter : EnumConverter
    {
        public EnumTypeConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only an instance of exactly EnumType is described; other values and target types go
            // to the base converter.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                return describe(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Linear search over the defined values, comparing with the exact localized text.
                // The first match in GetValues order wins, and unmatched text falls through to the
                // base converter, which parses member names.
                foreach (object item in Enum.GetValues(EnumType))
                {
                    if (describe(item) == text)
                    {
                        return item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        private string describe(object value)
        {
            // GetName returns null for a value that is not a named member, and GetField then
            // throws, so value must be a defined member here.
            var field = EnumType.GetField(Enum.GetName(EnumType, value));
            var attribute = (ResourceDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(ResourceDescriptionAttribute));
            if (attribute == null)
            {
                return value.ToString();
            }
            return Resources.ResourceManager.GetString(attribute.ResourceName, Resources.Culture);
        }
    }
}
