// Stand-in for the AquaControls.AquaGauge dial control, which no package registry serves.
// It paints a round dial: rim, a scale from MinValue to MaxValue, the two threshold arcs, the
// pointer at Value, the dial text and the digital value. The other properties are kept.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AquaControls
{
    public class AquaGauge : UserControl
    {
        private const float StartAngle = 135f, SweepAngle = 270f;
        private float value;

        public float MinValue { get; set; }
        public float MaxValue { get; set; } = 100f;
        public float Value { get { return value; } set { this.value = value; Invalidate(); } }
        public float DigitalValue { get; set; }
        public int DecimalPlaces { get; set; }
        public int DigitalValueDecimalPlaces { get; set; }
        public string DialText { get; set; } = "";
        public Color DialColor { get; set; } = Color.MidnightBlue;
        public Color DialBorderColor { get; set; } = Color.SlateGray;
        public Color DialTextColor { get; set; } = Color.Gold;
        public Font DialTextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8.25f);
        public int DialTextVOffset { get; set; }
        public int DialAlpha { get; set; } = 255;
        public Color RimColor { get; set; } = Color.Gold;
        public int RimAlpha { get; set; } = 255;
        public Color ScaleColor { get; set; } = Color.Gold;
        public int ScaleFontSizeDivider { get; set; } = 22;
        public Color PointerColor { get; set; } = Color.Black;
        public Color DigitalValueColor { get; set; } = Color.Orange;
        public Color DigitalValueBackColor { get; set; } = Color.White;
        public int DigitalValueBackAlpha { get; set; }
        /// <summary>
        /// Stored but never drawn here, unlike AquaGauge, which paints a glossy highlight over the
        /// dial whose strength this property sets.
        /// </summary>
        public float Glossiness { get; set; }
        public bool ValueToDigital { get; set; }
        public Color Threshold1Color { get; set; } = Color.LawnGreen;
        public float Threshold1Start { get; set; }
        public float Threshold1Stop { get; set; }
        public Color Threshold2Color { get; set; } = Color.Red;
        public float Threshold2Start { get; set; }
        public float Threshold2Stop { get; set; }

        public AquaGauge()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        private float AngleOf(float v)
        {
            float span = MaxValue - MinValue;
            float f = span == 0 ? 0 : (Math.Max(MinValue, Math.Min(MaxValue, v)) - MinValue) / span;
            return StartAngle + f * SweepAngle;
        }

        private PointF OnCircle(PointF c, float radius, float angle)
        {
            double a = angle * Math.PI / 180;
            return new PointF(c.X + radius * (float)Math.Cos(a), c.Y + radius * (float)Math.Sin(a));
        }

        private void DrawBand(Graphics g, RectangleF r, Color color, float start, float stop)
        {
            if (stop <= start) return;
            using (Pen p = new Pen(color, r.Width / 25)) g.DrawArc(p, r, AngleOf(start), AngleOf(stop) - AngleOf(start));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float size = Math.Min(Width, Height) - 2;
            RectangleF rim = new RectangleF(1, 1, size, size);
            PointF c = new PointF(1 + size / 2, 1 + size / 2);
            using (Brush b = new SolidBrush(Color.FromArgb(RimAlpha, RimColor))) g.FillEllipse(b, rim);
            RectangleF dial = RectangleF.Inflate(rim, -size / 20, -size / 20);
            using (Brush b = new SolidBrush(Color.FromArgb(DialAlpha, DialColor))) g.FillEllipse(b, dial);
            using (Pen p = new Pen(DialBorderColor)) g.DrawEllipse(p, dial);

            RectangleF band = RectangleF.Inflate(dial, -size / 12, -size / 12);
            DrawBand(g, band, Threshold1Color, Threshold1Start, Threshold1Stop);
            DrawBand(g, band, Threshold2Color, Threshold2Start, Threshold2Stop);

            float radius = dial.Width / 2;
            using (Font f = new Font(FontFamily.GenericSansSerif, Math.Max(5f, size / Math.Max(1, ScaleFontSizeDivider))))
            using (Pen p = new Pen(ScaleColor, 2))
            using (Brush b = new SolidBrush(ScaleColor))
            {
                StringFormat center = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                for (int i = 0; i <= 10; i++)
                {
                    float v = MinValue + (MaxValue - MinValue) * i / 10;
                    float a = AngleOf(v);
                    g.DrawLine(p, OnCircle(c, radius * 0.92f, a), OnCircle(c, radius * 0.8f, a));
                    g.DrawString(v.ToString("F" + DecimalPlaces), f, b, OnCircle(c, radius * 0.65f, a), center);
                }
                using (Brush t = new SolidBrush(DialTextColor))
                    g.DrawString(DialText, DialTextFont, t, new PointF(c.X, c.Y - radius * 0.3f + DialTextVOffset), center);
                RectangleF digital = new RectangleF(c.X - radius * 0.4f, c.Y + radius * 0.35f, radius * 0.8f, radius * 0.25f);
                using (Brush db = new SolidBrush(Color.FromArgb(DigitalValueBackAlpha, DigitalValueBackColor))) g.FillRectangle(db, digital);
                using (Brush dv = new SolidBrush(DigitalValueColor))
                    g.DrawString(DigitalValue.ToString("F" + DigitalValueDecimalPlaces), f, dv, digital, center);
            }
            using (Pen p = new Pen(PointerColor, Math.Max(2f, size / 60)) { EndCap = LineCap.Triangle })
                g.DrawLine(p, c, OnCircle(c, radius * 0.75f, AngleOf(Value)));
            g.FillEllipse(Brushes.Black, c.X - size / 30, c.Y - size / 30, size / 15, size / 15);
        }
    }
}
