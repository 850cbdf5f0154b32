using System;

namespace Cylavel.Tags
{
    /// <summary>
    /// One item of a TagEnum: its name (the value text), a description and a free parameter.
    /// </summary>
    public class EnumItem : IComparable<EnumItem>
    {
        /// <summary>
        /// The item of an enum that has no value.
        /// </summary>
        public static readonly EnumItem Empty = new EnumItem("Empty");

        public EnumItem() : this(string.Empty) { }

        public EnumItem(string name)
        {
            this.Name = name;
            this.Description = string.Empty;
            this.Param = string.Empty;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string Param { get; set; }

        public int CompareTo(EnumItem other)
        {
            return (other == null) ? 1 : string.Compare(this.Name, other.Name, StringComparison.Ordinal);
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
