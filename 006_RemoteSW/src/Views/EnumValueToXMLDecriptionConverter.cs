/*
 * Turns an enum value into its fixed, untranslated name for files and lists that do not follow
 * the language: the name its XmlEnum attribute gives, else the member name. Callers use Convert
 * directly (file headers, upgrade list), so it needs no WPF binding interface.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace RemoteSW.Views
{
    public sealed class EnumValueToXMLDecriptionConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !value.GetType().IsEnum)
            {
                return null;
            }
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            XmlEnumAttribute xmlEnum = field != null ? field.GetCustomAttribute<XmlEnumAttribute>() : null;
            return xmlEnum != null && xmlEnum.Name != null ? xmlEnum.Name : name;
        }
    }
}
