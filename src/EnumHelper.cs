using System;
using System.ComponentModel;
using System.Reflection;

namespace BRASATEC
{
    /// <summary>
    /// Lists the values of an enum and gives the text of their Description attributes.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Gets every value of the enum T, in the order of Enum.GetValues.
        /// </summary>
        public static T[] GetValuesArray<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }

        /// <summary>
        /// Gets the text of the value's Description attribute, or its name where it has none.
        /// </summary>
        public static string ToDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                DescriptionAttribute[] aDescriptions = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (aDescriptions.Length > 0)
                    return aDescriptions[0].Description;
            }
            return value.ToString();
        }
    }
}
