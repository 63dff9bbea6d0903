using System;

namespace ZallaDor.Framework.Common
{
	/// <summary>
	/// This attribute denotes the value of enum element
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
	public class EnumNameAttribute : Attribute
	{
		/// <summary>
		/// Shared instance with empty name and description. IsDefaultAttribute compares against it,
		/// so any instance whose Name and Description are both empty counts as default.
		/// </summary>
		public static readonly EnumNameAttribute Default = new EnumNameAttribute();
		/// <summary>
		/// Initializes a new instance of the EnumNameAttribute class.
		/// </summary>
		public EnumNameAttribute()
		{
			// Both start empty, not null. This is the state Default holds and the state
			// IsDefaultAttribute tests for.
			Name = Description = string.Empty;
		}
		/// <summary>
		/// Initializes a new instance of the EnumNameAttribute class.
		/// </summary>
		/// <param name="name">The name</param>
		public EnumNameAttribute(string name)
		{
			Name = name;
			Description = string.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the EnumNameAttribute class.
		/// </summary>
		/// <param name="name">The name</param>
		/// <param name="description">The description</param>
		public EnumNameAttribute(string name, string description)
		{
			Name = name;
			Description = description;
		}

		/// <summary>
		/// Gets the name of value
		/// </summary>
		public virtual string Name
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets the description
		/// </summary>
		public virtual string Description
		{
			get;
			protected set;
		}

		/// <summary>
		/// Returns whether the value of the given object is equal to the current EnumNameAttribute.
		/// </summary>
		/// <returns>true if the value of the given object is equal to that of the current</returns>
		public override bool Equals(object obj)
		{
			// The reference check comes first, so comparing an instance with itself skips the
			// field comparison.
			if (obj == this) return true;
			var other = obj as EnumNameAttribute;
			return (other != null && other.Name == Name && other.Description == Description);
		}

		/// <summary>
		/// Gets the hashcode of EnumNameAttribute.
		/// </summary>
		/// <returns>The hashcode of EnumNameAttribute.</returns>
		public override int GetHashCode()
		{
			// The hash is built from the same two fields Equals compares, so equal attributes hash
			// alike. For example, Name "A" and Description "B" hash the text "A#;B".
			return string.Format("{0}#;{1}", Name, Description).GetHashCode();
		}

		/// <summary>
		/// When implemented in a derived class, returns an indication whether the value of this instance is the default value for the derived class.
		/// </summary>
		/// <returns>true if this instance is the default attribute for the class; otherwise, false.</returns>
		public override bool IsDefaultAttribute()
		{
			return Equals(Default);
		}
	}
}
