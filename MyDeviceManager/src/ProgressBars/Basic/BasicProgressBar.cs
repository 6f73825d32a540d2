/*
 * A WinForms control that draws a progress bar itself, filling a rectangle in proportion to where
 * Value lies between Minimum and Maximum. Property setters store the new value and call
 * Invalidate, so every change is drawn by the next OnPaint. OnPaint applies the chosen GDI+
 * quality settings, then draws the bar, a centred label, the Maximum at the top, the Minimum at
 * the bottom, and the border, in that order. Any exception raised while painting is caught and
 * appended to ErrorLog instead of being rethrown. Setting Value also raises ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProgressBars.Basic
{
    /// <summary>
    /// Carries the value held after a Value assignment, once Minimum or Maximum have been widened
    /// to fit it.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        #region Constructors

        public ValueChangedEventArgs(int currentValue)
        {
            Value = currentValue;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The setter is public, so a handler can change it, but the control never reads it back.
        /// </summary>
        public int Value
        {
            get;
            set;
        }

        #endregion Properties
    }

    public class BasicProgressBar : Control
    {
        #region Enums

        /// <summary>
        /// Picks what the centred label shows in OnPaint; None also hides the Maximum and Minimum
        /// labels.
        /// </summary>
        public enum TextStyleType
        {
            None,
            Percentage,
            Text,
            Value,
            ValueOverMaximum
        }

        #endregion Enums

		#region Events - Constructors

		public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

		#endregion Events - Constructors

        #region Constructors

        /// <summary>
        /// UserPaint with OptimizedDoubleBuffer and AllPaintingInWmPaint makes OnPaint draw the
        /// whole control, and ResizeRedraw repaints it after every resize.
        /// </summary>
        public BasicProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            // Field initializers run before this body, so barColor is already DodgerBlue and
            // ForeColor starts with that colour.
            ForeColor = barColor;
            BackColor = Color.DarkGray;
            Font = new Font("Consolas", 10.25f);

            // The explicit call copies ForeColor into barColor and passes the change on to the
            // base class.
            OnForeColorChanged(EventArgs.Empty);
        }

        #endregion Constructors

        #region Events

        [Category("Action"), Description("Occurs when the ProgressBar's Value changed")]
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Reads ValueChanged once for the null check and again to invoke it, so nothing is raised
        /// when no handler is attached.
        /// </summary>
        protected virtual void OnValueChanged(ValueChangedEventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        /// <summary>
        /// barColor always follows ForeColor, so setting ForeColor is how the fill colour is
        /// changed.
        /// </summary>
        protected override void OnForeColorChanged(System.EventArgs e)
        {
            barColor = ForeColor;
            base.OnForeColorChanged(e);
        }
        #endregion Events

        #region Private Member Variables

        private int minimum;

        private int maximum = 100;

        /// <summary>
        /// Left at the enum default, SourceOver, which matches the DefaultValue declared on the
        /// property.
        /// </summary>
        private CompositingMode compositingMode;

        private int currentValue = 25;

        private Orientation orientation = Orientation.Vertical;

        private Color barColor = Color.DodgerBlue;

        private Color borderColor = Color.Black;

        private int borderThickness = 2;

        private TextStyleType textStyle = TextStyleType.Value;

        /// <summary>
        /// Centres the main label both ways; the Maximum and Minimum labels use their own flags in
        /// OnPaint.
        /// </summary>
        private TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis | TextFormatFlags.VerticalCenter;

        private Color textColor = Color.Black;

        private CompositingQuality compositingQuality = CompositingQuality.HighQuality;

        private InterpolationMode interpolationMode = InterpolationMode.HighQualityBicubic;

        private PixelOffsetMode pixelOffsetMode = PixelOffsetMode.HighQuality;

        private SmoothingMode smoothingMode = SmoothingMode.HighQuality;

        /// <summary>
        /// Starts as null; concatenation in OnPaint treats null as empty, and ClearErrors resets it
        /// to an empty string.
        /// </summary>
        private string errorLog;

        private bool hasErrors = false;

        #endregion Private Member Variables

        #region Properties

        [DefaultValue(100)]
        [Description("The maximum value.")]
        public int Maximum
        {
            get { return maximum; }
            // Keeps Minimum at or below Maximum by pulling Minimum down: with Minimum 10, setting
            // Maximum to 5 leaves both at 5. Value is not adjusted.
            set
            {
                maximum = value;

                if (maximum < minimum)
                {
                    minimum = maximum;
                }


                Invalidate();
            }
        }

        [DefaultValue(0)]
        [Description("The minimum value.")]
        public int Minimum
        {
            get { return minimum; }
            // Mirrors the Maximum setter: with Maximum 100, setting Minimum to 150 raises Maximum
            // to 150 as well.
            set
            {
                minimum = value;

                if (maximum < minimum)
                {
                    maximum = minimum;
                }

                Invalidate();
            }
        }

        [DefaultValue(25)]
        [Description("The current value.")]
        public int Value
        {
            get { return currentValue; }
            // An out-of-range value is kept, not clamped, and the range grows to include it. With
            // Maximum 100, setting 150 makes Maximum 150, and with Minimum 0, setting -5 makes
            // Minimum -5.
            set
            {
                currentValue = value;

                if (value >= minimum && value <= maximum)
                {
                    currentValue = value;
                }
                else if (value > maximum)
                {
                    maximum = currentValue;
                }
                else if (value < minimum)
                {
                    minimum = currentValue;
                }


                // ValueChanged is raised on every assignment, even when the value is unchanged,
                // after the repaint has been requested.
                Invalidate();

                OnValueChanged(new ValueChangedEventArgs(currentValue));
            }
        }

        [DefaultValue(typeof(Color), "Black"), Description("The border color.")]
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        [DefaultValue(2), Description("The border thickness")]
        public int BorderThickness
        {
            get { return borderThickness; }
            set
            {
                borderThickness = value;
                Invalidate();
            }
        }

        [DefaultValue(typeof(Orientation), "Vertical")]
        [Description("The ProgressBar oritentation.")]
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;

                Invalidate();
            }
        }

        [DefaultValue(typeof(Color), "Black"), Description("The color of the text drawn on the ProgressBar.")]
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                Invalidate();
            }
        }

        [DefaultValue(typeof(TextStyleType), "Value"), Description("The way the text on the ProgressBar is drawn.")]
        public TextStyleType TextStyle
        {
            get { return textStyle; }
            set
            {
                textStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Any CompositingMode is accepted, unlike the four quality properties below.
        /// </summary>
        [DefaultValue(typeof(CompositingMode), "SourceOver"), Description("The ProgressBar's Graphic's CompositingMode.")]
        public CompositingMode CompositingMode
        {
            get { return compositingMode; }
            set
            {
                compositingMode = value;
                Invalidate();
            }
        }

        [DefaultValue(typeof(CompositingQuality), "HighQuality"), Description("The ProgressBar's Graphic's CompositingQuality.")]
        public CompositingQuality CompositingQuality
        {
            get { return compositingQuality; }
            set
            {
                // Invalid is ignored without any error, so the previous setting stays in effect
                // and nothing is repainted.
                if (value != CompositingQuality.Invalid)
                {
                    compositingQuality = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(InterpolationMode), "HighQualityBicubic"), Description("The ProgressBar's Graphic's InterpolationMode.")]
        public InterpolationMode InterpolationMode
        {
            get { return interpolationMode; }
            set
            {
                if (value != InterpolationMode.Invalid)
                {
                    interpolationMode = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(PixelOffsetMode), "HighQuality"), Description("The ProgressBar's Graphic's PixelOffsetMode.")]
        public PixelOffsetMode PixelOffsetMode
        {
            get { return pixelOffsetMode; }
            set
            {
                if (value != PixelOffsetMode.Invalid)
                {
                    pixelOffsetMode = value;
                    Invalidate();
                }
            }
        }

        [DefaultValue(typeof(SmoothingMode), "HighQuality"), Description("The ProgressBar's Graphic's SmoothingMode.")]
        public SmoothingMode SmoothingMode
        {
            get { return smoothingMode; }
            set
            {
                if (value != SmoothingMode.Invalid)
                {
                    smoothingMode = value;
                    Invalidate();
                }
            }
        }

        [Description("If any errors occur, this will contain the errors information. HasErrors will be set to true if any errors have occured")]
        public string ErrorLog { get { return errorLog; } }

        [Description("If any errors have occured, this will be set to true")]
        public bool HasErrors { get { return hasErrors; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only resets the log and the flag; it does not repaint or retry the failed drawing.
        /// </summary>
        public void ClearErrors()
        {
            errorLog = "";
            hasErrors = false;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                // A zero-size control has nothing to draw, so painting returns early.
                if (this.Width <= 0 || this.Height <= 0)
                {
                    return;
                }

                // These settings apply to this paint pass only, so they are applied again on every
                // call.
                pe.Graphics.CompositingMode = compositingMode;
                pe.Graphics.CompositingQuality = compositingQuality;
                pe.Graphics.InterpolationMode = interpolationMode;
                pe.Graphics.PixelOffsetMode = pixelOffsetMode;
                pe.Graphics.SmoothingMode = smoothingMode;

                // A Value of 0 draws no bar even when Minimum is negative and 0 lies above it.
                if (currentValue != 0)
                {
                    using (SolidBrush brush = new SolidBrush(barColor))
                    {
                        if (orientation == Orientation.Vertical)
                        {
                            var barHeight = Height;

                            // With Maximum equal to Minimum the ratio is skipped and barHeight
                            // stays at Height.
                            if (maximum > minimum)
                            {
                                // The fill grows upward from the bottom edge. With Height 200,
                                // Minimum 0, Maximum 100 and Value 25, barHeight is 200 - 50 =
                                // 150, so the fill begins at y = 150.
                                barHeight = Height - Convert.ToInt32(((double)(currentValue - minimum) / (double)(maximum - minimum)) * Height);
                            }

                            // The rectangle is Height tall starting at barHeight, so whatever
                            // reaches past the bottom edge falls outside the control and is
                            // clipped.
                            pe.Graphics.FillRectangle(brush, 0, barHeight, Width, Height);
                        }
                        else
                        {
                            // Horizontal width scales by the span from Minimum to Maximum. With
                            // Width 200, Minimum 0, Maximum 100 and value 25 the width is 50 px. A
                            // Maximum equal to Minimum makes the ratio infinite, so Convert.ToInt32
                            // throws and the catch below records it.
                            int barWidth = Convert.ToInt32(((double)(currentValue - minimum) / (double)(maximum - minimum)) * Width);

                            pe.Graphics.FillRectangle(brush, 0, 0, barWidth, Height);
                        }
                    }
                }

                if (textStyle != TextStyleType.None && textColor != Color.Transparent)
                {
                    // Reuses the control font's point size as a pixel size, so labels render
                    // smaller than Font suggests.
                    using (Font font = new Font(Font.Name, Font.SizeInPoints, this.Font.Style, GraphicsUnit.Pixel))
                    {
                        string text = null;

                        if (textStyle == TextStyleType.Value)
                        {
                            text = currentValue.ToString();
                        }
                        else if (textStyle == TextStyleType.ValueOverMaximum)
                        {
                            text = string.Format("{0}/{1}", currentValue, maximum);
                        }
                        else if (textStyle == TextStyleType.Percentage && maximum != 0)
                        {
                            // The percentage is measured from zero to Maximum, ignoring Minimum:
                            // with Maximum 200 and Value 50 it is 25. The double is formatted as
                            // is, so Maximum 3 and Value 1 show many decimal places.
                            double autoText = (100d / maximum) * Value;

                            text = string.Format("{0}%", autoText);
                        }
                        else if (textStyle == TextStyleType.Text && !string.IsNullOrWhiteSpace(Text))
                        {
                            text = Text;
                        }
                        // text stays null when no case applies, for example Percentage with
                        // Maximum 0, and then no main label is drawn.
                        if (text != null)
                        {
                            TextRenderer.DrawText(pe.Graphics, text, font, new Rectangle(0, 0, Width, Height), textColor, flags);
                        }
                    }
                }

                if (textStyle != TextStyleType.None && textColor != Color.Transparent)
                {
                    // The range labels use 70% of the size and a regular style, whatever style
                    // Font has.
                    using (Font maximumFont = new Font(Font.Name, Font.SizeInPoints * 0.7f, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        string text = maximum + "";


                        // Without a vertical flag the text sits at the top edge, so Maximum
                        // appears at the top of the control.
                        TextFormatFlags maximumFormatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;

                        TextRenderer.DrawText(pe.Graphics, text, maximumFont, new Rectangle(0, 0, Width, Height), textColor, maximumFormatFlags);
                    }
                }

                if (textStyle != TextStyleType.None && textColor != Color.Transparent)
                {

                    using (Font minimumFont = new Font(Font.Name, Font.SizeInPoints * 0.7f, FontStyle.Regular, GraphicsUnit.Pixel))
                    {
                        string text = minimum + "";

                        // Bottom places Minimum at the lower edge, opposite the Maximum label.
                        TextFormatFlags minimumFormatFlags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter | TextFormatFlags.WordEllipsis;

                        TextRenderer.DrawText(pe.Graphics, text, minimumFont, new Rectangle(0, 0, Width, Height), textColor, minimumFormatFlags);
                    }
                }
                // The border is drawn last, so it lies over the bar and the labels.
                if (borderThickness > 0 && borderColor != Color.Transparent)
                {
                    using (Pen borderPen = new Pen(borderColor, borderThickness))
                    {
                        // The pen is centred on the outline, so part of a thick border falls
                        // outside the control's right and bottom edges.
                        pe.Graphics.DrawRectangle(borderPen, 0, 0, Width, Height);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception stops the rest of this paint pass. The entry is appended to the
                // log and the flag is set; the exception is not rethrown and the log keeps growing
                // until ClearErrors is called.
                errorLog = errorLog + "Error in OnPaint event\n" + " Message: " + e.Message + "\n" + "Type: " + e.GetType().ToString() + "\n";
                hasErrors = true;
            }
        }

        #endregion Methods
    }
}
