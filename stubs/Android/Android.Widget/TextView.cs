// Stands in for android.widget.TextView, EditText and Button (Mono.Android): text, size, colour,
// lines, selection and input filters are kept; sizes are measured with the Paint stand-in's
// character advances, since this host draws no text.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private readonly TextPaint mvPaint = new TextPaint();
        private IInputFilter[] mvFilters = new IInputFilter[0];
        private string mvText = "";
        private int mvLines;
        private bool mvSingleLine;

        public TextView(Context pContext) : base(pContext)
        {
            mvPaint.TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, pContext.Resources.DisplayMetrics);
        }

        public TextView(Context pContext, IAttributeSet pAttrs) : this(pContext)
        {
        }

        internal event EventHandler TextChangedInternal;

        public string Text
        {
            get => mvText;
            set
            {
                string lvText = value ?? "";
                // Only length filters (by truncating) and number key listeners are applied;
                // Android runs each filter's own filtering.
                foreach (IInputFilter lvFilter in mvFilters)
                {
                    if (lvFilter is InputFilterLengthFilter lvLength && lvText.Length > lvLength.Max)
                    {
                        lvText = lvText.Substring(0, lvLength.Max);
                    }
                    else if (lvFilter is NumberKeyListener lvNumber)
                    {
                        lvText = lvNumber.Filter(lvText);
                    }
                }
                bool lvChanged = lvText != mvText;
                mvText = lvText;
                SelectionStart = SelectionEnd = mvText.Length;
                if (lvChanged)
                {
                    TextChangedInternal?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public float TextSize
        {
            get => mvPaint.TextSize;
            set => mvPaint.TextSize = value;
        }

        public Typeface Typeface { get; set; } = Typeface.Default;

        public TextPaint Paint => mvPaint;

        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Start;

        public string Hint { get; set; }

        internal Color CurrentTextColor { get; private set; } = Color.Black;

        public bool ShowSoftInputOnFocus { get; set; } = true;

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        /// <summary>
        /// The text broken into lines of the view's width.
        /// </summary>
        public new Layout Layout => new TextLayout(mvText, mvPaint, Width - PaddingLeft - PaddingRight);

        internal bool IsTextSelectable { get; private set; }

        internal bool SelectAllOnFocus { get; private set; }

        internal Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

        public void SetText(string pText, BufferType pType)
        {
            Text = pText;
        }

        public void SetText(Java.Lang.ICharSequence pText, BufferType pType)
        {
            Text = pText?.ToString();
        }

        public void SetTextSize(ComplexUnitType pUnit, float pSize)
        {
            TextSize = TypedValue.ApplyDimension(pUnit, pSize, Context.Resources.DisplayMetrics);
        }

        public void SetTextColor(Color pColor)
        {
            CurrentTextColor = pColor;
        }

        public void SetSingleLine(bool pSingleLine)
        {
            mvSingleLine = pSingleLine;
        }

        public void SetLines(int pLines)
        {
            mvLines = pLines;
        }

        /// <summary>
        /// Ignored, unlike Android, where leaving out font padding changes line heights.
        /// </summary>
        public void SetIncludeFontPadding(bool pIncludePad)
        {
        }

        public void SetTextIsSelectable(bool pSelectable)
        {
            IsTextSelectable = pSelectable;
        }

        public void SetSelectAllOnFocus(bool pSelectAllOnFocus)
        {
            SelectAllOnFocus = pSelectAllOnFocus;
        }

        public void SetCompoundDrawables(Drawable pLeft, Drawable pTop, Drawable pRight, Drawable pBottom)
        {
            CompoundDrawables = new[] { pLeft, pTop, pRight, pBottom };
        }

        public void SetFilters(IInputFilter[] pFilters)
        {
            mvFilters = pFilters ?? new IInputFilter[0];
        }

        /// <summary>
        /// Throws IndexOutOfRangeException here, where Android's EditText selection throws
        /// IndexOutOfBoundsException.
        /// </summary>
        internal void SetSelectionRange(int pStart, int pEnd)
        {
            if (pStart < 0 || pEnd > mvText.Length || pStart > pEnd)
            {
                throw new IndexOutOfRangeException("setSelection " + pStart + ", " + pEnd + " out of range");
            }
            SelectionStart = pStart;
            SelectionEnd = pEnd;
        }

        /// <summary>
        /// Computed on each read even before layout, where Android reports 0 until a layout exists.
        /// </summary>
        public int LineCount => mvSingleLine ? 1 : new TextLayout(mvText, mvPaint, Width - PaddingLeft - PaddingRight).LineCount;

        /// <summary>
        /// As wide as the longest line (within the spec), as tall as its lines.
        /// </summary>
        protected override void OnMeasure(int pWidthMeasureSpec, int pHeightMeasureSpec)
        {
            int lvMaxWidth = MeasureSpec.GetMode(pWidthMeasureSpec) == MeasureSpecMode.Unspecified ? int.MaxValue : MeasureSpec.GetSize(pWidthMeasureSpec);
            int lvTextWidth = (int)Math.Ceiling(mvText.Split('\n').Select(l => mvPaint.MeasureText(l)).DefaultIfEmpty(0).Max());
            int lvWidth = DefaultSize(lvTextWidth + PaddingLeft + PaddingRight, pWidthMeasureSpec);
            int lvLines = mvSingleLine ? 1 : new TextLayout(mvText, mvPaint, Math.Min(lvWidth, lvMaxWidth) - PaddingLeft - PaddingRight).LineCount;
            if (mvLines > 0)
            {
                lvLines = mvLines;
            }
            int lvHeight = (int)Math.Ceiling(lvLines * mvPaint.LineHeight) + PaddingTop + PaddingBottom;
            SetMeasuredDimension(lvWidth, DefaultSize(lvHeight, pHeightMeasureSpec));
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
        }

        /// <summary>
        /// Lines of text wrapped at word breaks (or inside a word too long for a line).
        /// </summary>
        private sealed class TextLayout : Layout
        {
            /// <summary>
            /// Only counts lines, approximating Android's StaticLayout: each word is measured with
            /// a trailing space, and a word wider than the line adds lines, so at width 100 a word
            /// 250 wide adds two and leaves 50.
            /// </summary>
            internal TextLayout(string pText, Paint pPaint, int pWidth)
            {
                int lvLines = 0;
                foreach (string lvParagraph in pText.Split('\n'))
                {
                    lvLines++;
                    float lvLine = 0;
                    foreach (string lvWord in lvParagraph.Split(' '))
                    {
                        float lvWordWidth = pPaint.MeasureText(lvWord + " ");
                        if (pWidth > 0 && lvLine > 0 && lvLine + lvWordWidth > pWidth)
                        {
                            lvLines++;
                            lvLine = 0;
                        }
                        if (pWidth > 0 && lvWordWidth > pWidth)
                        {
                            lvLines += (int)(lvWordWidth / pWidth);
                            lvWordWidth %= pWidth;
                        }
                        lvLine += lvWordWidth;
                    }
                }
                LineCount = lvLines;
            }

            public override int LineCount { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context pContext) : base(pContext)
        {
        }

        public EditText(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }

        public void SetSelection(int pIndex)
        {
            SetSelectionRange(pIndex, pIndex);
        }
    }

    public class Button : TextView
    {
        public Button(Context pContext) : base(pContext)
        {
        }

        public Button(Context pContext, IAttributeSet pAttrs) : base(pContext, pAttrs)
        {
        }
    }
}
