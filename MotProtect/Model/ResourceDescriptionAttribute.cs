using System;

namespace MotProtect.Model
{
    /// <summary>
    /// Names the string of Properties.Resources that shows an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ResourceDescriptionAttribute : Attribute
    {
        public ResourceDescriptionAttribute(string resourceName)
        {
            ResourceName = resourceName;
        }

        public string ResourceName { get; private set; }
    }
}
