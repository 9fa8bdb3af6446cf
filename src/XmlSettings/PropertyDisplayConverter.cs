/*
 * Lets a PropertyGrid expand an object into its properties, with labels taken from a
 * DisplayName-style attribute. The converter reports that properties are supported and hands back
 * the value's own property descriptors, filtered by the grid's attributes.
 */
using System;
using System.ComponentModel;

namespace XmlSettings
{
    /// <summary>
    /// プロパティグリッドに出す名前(DisplayName)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyDisplayNameAttribute : DisplayNameAttribute
    {
        public PropertyDisplayNameAttribute(string name) : base(name)
        {
        }
    }

    /// <summary>
    /// プロパティをPropertyDisplayNameの名前で渡す
    /// </summary>
    public class PropertyDisplayConverter : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(value, attributes);
        }
    }
}
