using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dime
{
    /// <summary>
    /// One row of a PropertyBag. Name is the translated text the grid shows, NameOrg the name the
    /// bag's owner knows the row by.
    /// </summary>
    public class PropertySpec
    {
        public PropertySpec(string name, Type type, string category, string description, object defaultValue)
        {
            NameOrg = name;
            // Name can change with the language, so GetValue and SetValue handlers should match
            // rows by NameOrg.
            Name = Translations.StringTable.GetStringOtherwiseId(name);
            Type = type;
            Category = category;
            Description = description;
            DefaultValue = defaultValue;
        }

        public string Name { get; private set; }
        public string NameOrg { get; private set; }
        public Type Type { get; private set; }
        public string Category { get; private set; }
        public string Description { get; private set; }
        public object DefaultValue { get; private set; }
    }

    public class PropertySpecEventArgs : EventArgs
    {
        public PropertySpecEventArgs(PropertySpec property, object value)
        {
            Property = property;
            Value = value;
        }

        public PropertySpec Property { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// An object for a PropertyGrid whose properties are the specs in Properties; their values are
    /// asked for and handed back through the GetValue and SetValue events.
    /// </summary>
    public class PropertyBag : ICustomTypeDescriptor
    {
        /// <summary>
        /// Callers add specs straight to this list; its order is the order the descriptors are
        /// built in.
        /// </summary>
        private readonly List<PropertySpec> properties = new List<PropertySpec>();

        public event PropertySpecEventHandler GetValue;
        public event PropertySpecEventHandler SetValue;

        public List<PropertySpec> Properties
        {
            get { return properties; }
        }

        private class SpecDescriptor : PropertyDescriptor
        {
            private readonly PropertyBag bag;
            private readonly PropertySpec spec;

            /// <summary>
            /// The translated Name becomes the descriptor name, so two specs translating to the
            /// same text give two rows with one name.
            /// </summary>
            public SpecDescriptor(PropertyBag bag, PropertySpec spec)
                : base(spec.Name, new Attribute[] { new CategoryAttribute(spec.Category), new DescriptionAttribute(spec.Description) })
            {
                this.bag = bag;
                this.spec = spec;
            }

            public override Type ComponentType { get { return bag.GetType(); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return spec.Type; } }
            /// <summary>
            /// With no reset and no serialization, the grid offers no reset and never marks a value
            /// as changed from its default.
            /// </summary>
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                // Value starts at DefaultValue, so with no GetValue handler, or one that leaves
                // Value alone, the grid shows the default.
                PropertySpecEventArgs e = new PropertySpecEventArgs(spec, spec.DefaultValue);
                if (bag.GetValue != null)
                    bag.GetValue(bag, e);
                return e.Value;
            }

            public override void SetValue(object component, object value)
            {
                // With no SetValue handler, an edit is dropped and the next read shows the
                // GetValue result again.
                if (bag.SetValue != null)
                    bag.SetValue(bag, new PropertySpecEventArgs(spec, value));
            }
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Descriptors are rebuilt on every call, so specs added later appear the next time the
            // grid asks; the attributes filter is ignored.
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertySpec spec in properties)
                descriptors.Add(new SpecDescriptor(this, spec));
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        /// <summary>
        /// The bag is always its own owner; the descriptors ignore the component they are passed
        /// and use the bag they hold.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }
}
