/*
 * Maps between C# enums and the strings attached by StringValueAttribute, either parsing one
 * string back into a member or building a picker list of every member.
 */
using System;
using System.Collections.Generic;
using DraveRix.Controls;
using DraveRix.Extensions;
using DraveRix.Theme;

namespace DraveRix.Enums.String
{
    public class StringEnums
    {
        public static T GetEnum<T>(string pValue)
        {
            Enum returnValue = null;

            foreach (Enum tmp in Enum.GetValues(typeof(T)))
            {
                // A member without a StringValue yields null here, so if such a member comes
                // before the match, Equals throws.
                if (tmp.GetStringValue().Equals(pValue))
                {
                    returnValue = tmp;
                    break;
                }
            }

            if (returnValue == null)
            {
                throw new Exception("missing value:" + pValue);
            }


            return (T)Enum.ToObject(returnValue.GetType(), returnValue);
        }


        public static List<PickerItem> GenPickerSource<T>()
        {
            var source = new List<PickerItem>();

            foreach (Enum tmp in Enum.GetValues(typeof(T)))
            {
                // The display text is the localized label for the member's LabelID, which falls
                // back to the member name; the stored value is its StringValue.
                source.Add(new PickerItem(ThemeUtils.GetLabel(tmp.GetLabelID()), tmp.GetStringValue()));
            }

            return source;
        }
    }
}
