/*
 * Inspector attribute types that each carry a GUIContent label, built from the given text and
 * tooltip, for a property drawer to read; EnumMaskAttribute also carries the option names to show.
 */
using UnityEngine;
 
namespace Core
{
	public class SpriteAttribute: PropertyAttribute
	{
		public GUIContent label;

		/// <summary>
		/// Leaves label null, so a drawer reading this attribute has to handle a missing label.
		/// </summary>
		public SpriteAttribute()
		{
			label = null;
		}

		public SpriteAttribute(string text)
		{
			label = new GUIContent(text);
		}

		public SpriteAttribute(string text, string tooltip)
		{
			label = new GUIContent(text, tooltip);
		}
	}

	public class TextureLabelAttribute : PropertyAttribute
	{
		public GUIContent label;
 
		public TextureLabelAttribute(string text, string tooltip)
		{
			this.label = new GUIContent(text, tooltip);
		}
	}

	public class StringLabelAttribute : PropertyAttribute
	{
		public GUIContent label;
 
		public StringLabelAttribute(string text, string tooltip)
		{
			this.label = new GUIContent(text, tooltip);
		}
	}

	public class IntLabelAttribute : PropertyAttribute
	{
		public GUIContent label;
 
		public IntLabelAttribute(string text, string tooltip)
		{
			this.label = new GUIContent(text, tooltip);
		}
	}

	public class Vector2LabelAttribute : PropertyAttribute
	{
		public GUIContent label;
 
		public Vector2LabelAttribute(string text, string tooltip)
		{
			this.label = new GUIContent(text, tooltip);
		}
	}

	public class Vector3LabelAttribute : PropertyAttribute
	{
		public GUIContent label;
 
		public Vector3LabelAttribute(string text, string tooltip)
		{
			this.label = new GUIContent(text, tooltip);
		}
	}

	public class FloatAttribute : PropertyAttribute
	{
		public GUIContent label;

		/// <summary>
		/// Passes string.Empty as the tooltip, so this matches the two-argument form.
		/// </summary>
		public FloatAttribute(string text)
		{
			label = new GUIContent(text, string.Empty);
		}

		public FloatAttribute(string text, string tooltip)
		{
			label = new GUIContent(text, tooltip);
		}
	}

	public class EnumMaskAttribute : PropertyAttribute
	{
		public GUIContent label;
		public string[] enumNames;

		/// <summary>
		/// The names are stored as given; called with no names, params yields an empty array, not
		/// null.
		/// </summary>
		public EnumMaskAttribute(string text, string tooltip, params string[] enumNames)
		{
		    label = new GUIContent(text, tooltip);
		    this.enumNames = enumNames;
		}
	}
}
