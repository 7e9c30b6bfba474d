using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelsaLix
{
    /// <summary>
    /// Scrolling trend plot: each channel keeps its own history and is drawn as a line in its own
    /// colour, the newest sample at the right edge.
    /// </summary>
    public partial class trendControl : UserControl
    {
        private const int historyLength = 500;
        private readonly Color[] colors = { Color.Red, Color.Lime, Color.Yellow, Color.Cyan, Color.Magenta, Color.Orange, Color.White };
        private readonly Dictionary<int, List<float>> history = new Dictionary<int, List<float>>();

        public trendControl()
        {
            InitializeComponent();
        }

        public void AddValue(int channel, float value)
        {
            List<float> h;
            if (!history.TryGetValue(channel, out h))
            {
                h = new List<float>();
                history[channel] = h;
            }
            h.Add(value);
            if (h.Count > historyLength)
            {
                h.RemoveAt(0);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The scale grows from 0..100 to fit the largest value shown.
            float max = Math.Max(100f, history.Values.SelectMany(x => x).DefaultIfEmpty(0).Max());
            float dx = (float)Width / historyLength;
            foreach (KeyValuePair<int, List<float>> ch in history)
            {
                if (ch.Value.Count < 2) continue;
                PointF[] points = ch.Value.Select((v, i) => new PointF(Width - (ch.Value.Count - i) * dx, Height - 1 - v / max * (Height - 2))).ToArray();
                using (Pen p = new Pen(colors[ch.Key % colors.Length]))
                {
                    e.Graphics.DrawLines(p, points);
                }
            }
        }
    }
}
