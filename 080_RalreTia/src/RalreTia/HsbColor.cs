/*
 * Holds hue, saturation and brightness, each clamped to 0..1, and turns them into an opaque Color.
 * ToColor uses the hue-saturation-lightness formula with Brightness as the lightness, so
 * brightness 1 at full saturation gives white rather than a pure hue. Each channel samples the hue
 * at a shifted offset.
 */
using System.Drawing;

namespace RalreTia
{
    public class HsbColor
    {
        private double _h;
        private double _s;
        private double _b;

        public HsbColor()
        {
            _h = 0;
            _s = 0;
            _b = 0;
        }

        public HsbColor(double h, double s, double b)
        {
            this.Hue = h;
            this.Saturation = s;
            this.Brightness = b;
        }
        
        public double Hue
        {
            get
            {
                return _h;
            }
            set
            {
                _h = value;
                // Values outside 0..1 are clamped, not wrapped: 1.2 becomes 1 and -0.3 becomes 0,
                // so hue 1 and hue 0 give the same colour.
                _h = _h > 1 ? 1 : (_h < 0 ? 0 : _h);
            }
        }
        public double Saturation
        {
            get
            {
                return _s;
            }
            set
            {
                _s = value;
                _s = _s > 1 ? 1 : (_s < 0 ? 0 : _s);
            }
        }
        public double Brightness
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
                _b = _b > 1 ? 1 : (_b < 0 ? 0 : _b);
            }
        }

        public Color ToColor()
        {
            double r = 0;
            double g = 0;
            double b = 0;
            // Zero brightness gives black whatever the hue and saturation.
            if (_b == 0)
            {
                r = g = b = 0;
            }
            else
            {
                // Zero saturation gives grey with every channel at the brightness: 0.5 becomes 127
                // after truncation.
                if (_s == 0)
                {
                    r = g = b = _b;
                }
                else
                {
                    double[] temp = new double[3];
                    double temp1, temp2;

                    // temp2 is the highest channel value and temp1 the lowest: brightness 0.5 with
                    // saturation 1 gives 1 and 0.
                    temp2 = _b <= 0.5 ? _b * (1.0 + _s) : _b + _s - _b * _s;

                    temp1 = 2.0 * _b - temp2;

                    // Red, green and blue sample the hue at +1/3, 0 and -1/3; the loop wraps these
                    // back into 0..1.
                    temp[0] = _h + 1.0 / 3.0;
                    temp[1] = _h;
                    temp[2] = _h - 1.0 / 3.0;

                    double[] colors = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        if (temp[i] < 0)
                            temp[i] += 1.0;
                        if (temp[i] > 1)
                            temp[i] -= 1.0;

                        // The channel rises from temp1 below 1/6, stays at temp2 up to 1/2, falls
                        // until 2/3 and stays at temp1 after that. Hue 0 at brightness 0.5 and
                        // saturation 1 gives red 1, green 0 and blue 0.
                        if (6.0 * temp[i] < 1.0)
                            colors[i] = temp1 + (temp2 - temp1) * temp[i] * 6.0;
                        else
                        {
                            if (2.0 * temp[i] < 1.0)
                                colors[i] = temp2;
                            else
                            {
                                if (3.0 * temp[i] < 2.0)
                                    colors[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - temp[i]) * 6.0);
                                else
                                    colors[i] = temp1;
                            }
                        }
                    }
                    r = colors[0];
                    g = colors[1];
                    b = colors[2];
                }
            }

            // The cast truncates, so only exactly 1.0 gives 255. This FromArgb overload sets alpha
            // to 255.
            return Color.FromArgb((int)(0xff * r),
                                (int)(0xff * g),
                                (int)(0xff * b));
        }
    }
}
