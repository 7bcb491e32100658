// Stands in for Android.Text and Android.Text.Method (Mono.Android): spanned text from HTML (as
// its plain text), text layouts, text paint and input filters.
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Graphics;

namespace Android.Text
{
    public enum InputTypes
    {
        Null = 0,
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int pMax)
        {
            Max = pMax;
        }

        internal int Max { get; }
    }

    public abstract class Layout : Java.Lang.Object
    {
        public abstract int LineCount { get; }
    }

    public class TextPaint : Paint
    {
        /// <summary>
        /// Ascent to descent plus leading of the stand-in font: 1.17 times the text size.
        /// </summary>
        internal float LineHeight => TextSize * 1.17f;
    }

    public class Html : Java.Lang.Object
    {
        /// <summary>
        /// The text of the HTML: line breaks for br and block ends, tags dropped, entities decoded.
        /// Styles are not kept, as nothing is drawn.
        /// </summary>
        public static ISpanned FromHtml(string pSource)
        {
            string lvText = Regex.Replace(pSource ?? "", @"<br\s*/?>|</p>|</div>|</h\d>|</li>", "\n", RegexOptions.IgnoreCase);
            lvText = Regex.Replace(lvText, "<[^>]*>", "");
            lvText = Regex.Replace(lvText, @"[ \t\r]+", " ");
            return new SpannedString(WebUtility.HtmlDecode(lvText).Trim('\n', ' '));
        }

        private sealed class SpannedString : Java.Lang.Object, ISpanned
        {
            private readonly string mvText;

            internal SpannedString(string pText)
            {
                mvText = pText;
            }

            public override string ToString()
            {
                return mvText;
            }
        }
    }
}

namespace Android.Text.Method
{
    public abstract class BaseKeyListener : Java.Lang.Object
    {
    }

    /// <summary>
    /// Lets only the accepted characters into the text.
    /// </summary>
    public abstract class NumberKeyListener : BaseKeyListener, IInputFilter
    {
        public abstract InputTypes InputType { get; }

        protected abstract char[] GetAcceptedChars();

        internal string Filter(string pText)
        {
            char[] lvAccepted = GetAcceptedChars() ?? new char[0];
            return new string(pText.Where(c => lvAccepted.Contains(c)).ToArray());
        }
    }
}
