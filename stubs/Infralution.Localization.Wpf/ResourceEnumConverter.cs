// Stand-in for Infralution.Localization.Wpf (ResourceEnumConverter): shows an enum value as the text
// stored under "<EnumType>_<Value>" in the given resources, else as the value's name.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Infralution.Localization.Wpf
{
    public class ResourceEnumConverter : EnumConverter
    {
        private readonly ResourceManager m_resourceManager;

        public ResourceEnumConverter(Type type, ResourceManager resourceManager) : base(type)
        {
            m_resourceManager = resourceManager;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                string text = m_resourceManager.GetString(EnumType.Name + "_" + value, culture ?? CultureManager.UICulture);
                return text ?? value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Converts the value with the TypeConverter its enum type declares.
        /// </summary>
        public static string ConvertToString(Enum value)
        {
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToString(null, CultureManager.UICulture, value);
        }
    }
}
