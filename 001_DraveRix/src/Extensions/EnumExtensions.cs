/*
 * Reads per-member metadata off enum fields. Each extension looks up the field named by the
 * value's ToString and takes its first matching attribute; the three attribute classes below each
 * wrap one string.
 */
using System;
using System.Reflection;

namespace DraveRix.Extensions
{
    public static class EnumExtensions
    {
        public static String GetStringValue(this Enum value)
        {
            // The value must be a single named member: a combined or undefined value has no field
            // of that name, so GetRuntimeField returns null and the call throws.
            var attributes = value.GetType().GetRuntimeField(value.ToString()).GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
            // Without the attribute this returns null, whereas GetLabelID and GetFontColor fall
            // back to the member name.
            if (attributes.Length == 0)
                return null;
            return attributes[0].StringValue;
        }

        public static String GetLabelID(this Enum value)
        {
            var attributes = value.GetType().GetRuntimeField(value.ToString()).GetCustomAttributes(typeof(LabelIDAttribute), false) as LabelIDAttribute[];
            if (attributes.Length == 0)
                return value.ToString();
            return attributes[0].LabelID;
        }

        public static String GetFontColor(this Enum value)
        {
            var attributes = value.GetType().GetRuntimeField(value.ToString()).GetCustomAttributes(typeof(FontColorAttribute), false) as FontColorAttribute[];
            if (attributes.Length == 0)
                return value.ToString();
            return attributes[0].FontColor;
        }
    }

    /// <summary>
    /// StringEnums.GetEnum compares input strings against this value.
    /// </summary>
    public class StringValueAttribute : Attribute
    {
        public String StringValue { get; protected set; }

        public StringValueAttribute(String value)
        {
            this.StringValue = value;
        }
    }

    public class LabelIDAttribute : Attribute
    {
        public String LabelID { get; protected set; }

        public LabelIDAttribute(String value)
        {
            this.LabelID = value;
        }
    }

    public class FontColorAttribute : Attribute
    {
        public String FontColor { get; protected set; }

        public FontColorAttribute(String value)
        {
            this.FontColor = value;
        }
    }
}
