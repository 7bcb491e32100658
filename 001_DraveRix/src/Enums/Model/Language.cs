/*
 * Fixed set of app languages, each pairing a Name such as "zh_TW" with a Code such as "zh-hant"
 * and an ordinal equal to its index in _values.
 */
using System;

namespace DraveRix.Enums.Model
{
    public sealed class Language : ModelEnum
    {

        public static readonly Language zh_TW = new Language("zh_TW", "zh-hant", 0);
        public static readonly Language zh_CN = new Language("zh_CN", "zh-hans", 1);
        public static readonly Language en_US = new Language("en_US", "en", 2);
        public static readonly Language vi_VN = new Language("vi_VN", "vi", 3);

        /// <summary>
        /// Must stay below the instances, since static initializers run in textual order and an
        /// array declared earlier would hold nulls.
        /// </summary>
        public static readonly Language[] _values = {
           zh_TW, zh_CN, en_US, vi_VN
        };

        public string Code { get; }

        Language(string name, string code, int ordinal)
            : base(name, ordinal)
        {
            this.Code = code;
        }

        public static Language[] Values()
        {
            return (Language[])_values.Clone();
        }

        public static Language ValueOf(string name)
        {
            // Matching is on Name and is case-sensitive: ValueOf("en_US") returns en_US, while
            // ValueOf("en") matches no Name and returns null.
            foreach (Language value in Values())
                if (value.Name.Equals(name))
                    return value;
            return null;
        }
    }
}
