/*
 * Converts colours between RGB and HSV and builds a ring of fully saturated hues. RGB to HSV
 * yields hue in degrees from 0 to under 360, with saturation and value as fractions. HSV to RGB
 * expects those ranges and returns an opaque WPF Color. The spectrum builder calls it once per hue
 * step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Soltemex.CHomeVisualEditor.Controls
{
    internal struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            this.H = h;
            this.S = s;
            this.V = v;
        }
    }

    static class ColorUtilities
    {
        /// <summary>
        /// Arguments arrive in the declared order r, b, g. The largest channel picks the hue
        /// sector, which is shifted by the other two channels' difference over delta. Example: r
        /// 255, g 0, b 128 gives h = -128/255 * 60, about -30.1, which wraps to 329.9.
        /// </summary>
        public static HsvColor ConvertRgbToHsv(int r, int b, int g)
        {
            double delta, min;
            double h = 0, s, v;

            min = Math.Min(Math.Min(r, g), b);
            v = Math.Max(Math.Max(r, g), b);
            delta = v - min;

            if (v == 0.0)
                s = 0;
            else
                s = delta / v;

            // Saturation 0 means grey or black, where hue is undefined. Setting hue to 0 here also
            // avoids dividing by a zero delta.
            if (s == 0)
                h = 0.0;
            else
            {
                if (r == v)
                    h = (g - b) / delta;
                else if (g == v)
                    h = 2 + (b - r) / delta;
                else if (b == v)
                    h = 4 + (r - g) / delta;

                h *= 60;

                if (h < 0.0)
                    h = h + 360;
            }

            HsvColor ret = new HsvColor();

            ret.H = h;
            ret.S = s;
            // Only V is rescaled, so channels in 0 to 255 give V in 0 to 1.
            ret.V = (v / 255);

            return ret;
        }

        public static Color ConvertHsvToRgb(double h, double s, double v)
        {
            double r = 0, g = 0, b = 0;

            if (s == 0)
            {
                r = v;
                g = v;
                b = v;
            }
            else
            {
                if (h == 360)
                    h = 0;
                else
                    h = h / 60;

                // Example: h 90, s 1, v 1 becomes 1.5, so i is 1, f 0.5, p 0, q 0.5 and t 0.5, and
                // case 1 yields r 0.5, g 1, b 0. The byte cast below truncates this to 127, 255,
                // 0.
                int i = (int)Math.Truncate(h);
                double f = h - i;

                double p = v * (1 - s);
                double q = v * (1 - (s * f));
                double t = v * (1 - (s * (1 - f)));

                switch (i)
                {
                    case 0:
                        r = v;
                        g = t;
                        b = p;
                        break;

                    case 1:
                        r = q;
                        g = v;
                        b = p;
                        break;

                    case 2:
                        r = p;
                        g = v;
                        b = t;
                        break;

                    case 3:
                        r = p;
                        g = q;
                        b = v;
                        break;

                    case 4:
                        r = t;
                        g = p;
                        b = v;
                        break;

                    default:
                        r = v;
                        g = p;
                        b = q;
                        break;
                }
            }

            return Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        public static List<Color> GenerateHsvSpectrum()
        {
            List<Color> s = new List<Color>(8);

            // Hues 0, 12, ..., 336, then hue 0 again so the list ends back on red: 30 colours in
            // all.
            for (int i = 0; i < 29; i++)
            {
                s.Add(ColorUtilities.ConvertHsvToRgb(i * 12, 1.0, 1.0));
            }

            s.Add(ColorUtilities.ConvertHsvToRgb(0.0, 1.0, 1.0));

            return s;
        }
    }
}
