/*
 * Base for objects shown in a PropertyGrid whose property names should appear translated.
 * GetProperties asks TypeDescriptor for the object's own properties, passing true so it does not
 * call back into this custom descriptor and recurse. It wraps each property in a
 * GlobalizedPropertyDescriptor, which forwards values, types, reset and serialization to the
 * wrapped descriptor and replaces only DisplayName with StringManager text. The remaining
 * ICustomTypeDescriptor members likewise forward to TypeDescriptor with the custom descriptor
 * bypassed.
 */
using System;
using System.ComponentModel;

namespace MultiLanguge.GlobalizedPropertyGrid
{
    /// <summary>
    /// 属性表对象基类：属性表中每个属性以 StringManager 中该属性名的文本显示，表中没有时用属性自己的显示名
    /// </summary>
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        public GlobalizedObject()
        {
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Null attributes means no filtering; otherwise only properties matching the given
            // attributes are wrapped.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, attributes, true);
            PropertyDescriptorCollection globalized = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor property in properties)
            {
                globalized.Add(new GlobalizedPropertyDescriptor(property));
            }
            return globalized;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        /// <summary>
        /// Returning this makes the grid read and write values on this object for every descriptor.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }

    /// <summary>
    /// 以多语言文本为显示名的属性描述
    /// </summary>
    class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// All value access and type information go through this wrapped descriptor; only the
        /// display name differs.
        /// </summary>
        private readonly PropertyDescriptor basePropertyDescriptor;

        /// <summary>
        /// The base constructor copies the wrapped descriptor's name and attributes, so Name
        /// matches the underlying property.
        /// </summary>
        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
        }

        public override string DisplayName
        {
            get
            {
                // GetString returns the key itself when it has no entry, so text equal to Name
                // means "not translated". For example, "Width" with no entry falls back to the
                // wrapped DisplayName, which may come from a DisplayName attribute. The lookup
                // runs on each read.
                string text = StringManager.Instance.GetString(basePropertyDescriptor.Name);
                return text != basePropertyDescriptor.Name ? text : basePropertyDescriptor.DisplayName;
            }
        }

        public override Type ComponentType { get { return basePropertyDescriptor.ComponentType; } }
        public override bool IsReadOnly { get { return basePropertyDescriptor.IsReadOnly; } }
        public override Type PropertyType { get { return basePropertyDescriptor.PropertyType; } }
        public override TypeConverter Converter { get { return basePropertyDescriptor.Converter; } }
        public override bool CanResetValue(object component) { return basePropertyDescriptor.CanResetValue(component); }
        public override object GetValue(object component) { return basePropertyDescriptor.GetValue(component); }
        public override void ResetValue(object component) { basePropertyDescriptor.ResetValue(component); }
        public override void SetValue(object component, object value) { basePropertyDescriptor.SetValue(component, value); }
        public override bool ShouldSerializeValue(object component) { return basePropertyDescriptor.ShouldSerializeValue(component); }
    }
}
