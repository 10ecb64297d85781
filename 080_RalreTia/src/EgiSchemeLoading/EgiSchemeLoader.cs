/*
 * Builds a table of color schemes from a configuration file and picks the active one. Load must
 * run first. It seeds the table with a default scheme under SCHEME0, then reads EGI.CFG from the
 * DATA folder of Settings.FenviviaDir. Each section of that file becomes a scheme keyed by its
 * section name. Within a section, each value is matched by exact key and stored as text, a color,
 * an integer or a boolean. GetActiveScheme then selects a scheme by the EGISCHEME setting, and
 * CreateBaseFont builds a Font from the ALOHABASEFONT setting.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TelteBex;
using RalreTia.POS.UI;
using FontParsing;

namespace EgiSchemeLoading
{
    internal class EgiSchemeLoader
    {
        private Dictionary<string, EgiScheme> Schemes { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        private AtgSettings Settings { get; set; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EgiSchemeLoader(AtgSettings settings)
        {
            Settings = settings;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Load()
        {
            // Recreated on every Load, so schemes from an earlier load are dropped. SCHEME0 is
            // added first so GetActiveScheme has a fallback.
            Schemes = new Dictionary<string, EgiScheme>();
            Schemes.Add("SCHEME0", new EgiScheme());
            AtgSetting config = LoadEgiConfig();
            ReadSchemes(config);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AtgSetting LoadEgiConfig()
        {
            string path = Path.Combine(Settings.FenviviaDir, "DATA\\EGI.CFG");
            if (File.Exists(path))
            {
                return new AtgSetting(path, new NullLogWriter(), false);
            }
            // A missing file yields an empty configuration, which leaves only the default SCHEME0.
            return new AtgSetting(new Dictionary<string, string>());
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadSchemes(AtgSetting config)
        {
            foreach (string key in config.GetSettingKeys())
            {
                // Uses indexer assignment rather than Add, so a section named SCHEME0 replaces the
                // seeded default instead of throwing.
                Schemes[key] = ParseScheme(config.GetSettingByKey(key));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private EgiScheme ParseScheme(AtgSetting section)
        {
            EgiScheme scheme = new EgiScheme();
            foreach (string key in section.GetValueKeys())
            {
                ApplySchemeValue(key, section.GetStringValue(key), ref scheme);
            }
            return scheme;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplySchemeValue(string key, string value, ref EgiScheme scheme)
        {
            if (key == "NAME")
            {
                scheme.Name = value;
                return;
            }
            if (key == "BUTTONCOLOR")
            {
                scheme.ButtonColor = ParseColor(value);
                return;
            }
            if (key == "BACKGROUNDCOLOR")
            {
                scheme.BackgroundColor = ParseColor(value);
                return;
            }
            if (key == "MSGBOXCOLOR")
            {
                scheme.MsgBoxColor = ParseColor(value);
                return;
            }
            if (key == "BACKGROUND")
            {
                scheme.Background = value;
                return;
            }
            if (key == "CHECKCOLOR")
            {
                scheme.CheckColor = ParseColor(value);
                return;
            }
            if (key == "SELECTEDCHECKCOLOR")
            {
                scheme.SelectedCheckColor = ParseColor(value);
                return;
            }
            if (key == "BLACK")
            {
                scheme.Black = ParseColor(value);
                return;
            }
            if (key == "WHITE")
            {
                scheme.White = ParseColor(value);
                return;
            }
            if (key == "GREEN")
            {
                scheme.Green = ParseColor(value);
                return;
            }
            if (key == "RED")
            {
                scheme.Red = ParseColor(value);
                return;
            }
            if (key == "BLUE")
            {
                scheme.Blue = ParseColor(value);
                return;
            }
            if (key == "LABEL")
            {
                scheme.Label = ParseColor(value);
                return;
            }
            if (key == "CHECKBACKGROUND")
            {
                scheme.CheckBackground = value;
                return;
            }
            if (key == "BORDERPIXELS")
            {
                int borderPixels;
                // Text that isn't an integer leaves BorderPixels at 0, because TryParse sets its
                // output to 0 on failure.
                int.TryParse(value, out borderPixels);
                scheme.BorderPixels = borderPixels;
                return;
            }
            if ("DGBUTTONSTYLE" == key)
            {
                int buttonStyle;
                int.TryParse(value, out buttonStyle);
                scheme.DefaultAndGlobalButtonStyle = buttonStyle;
                return;
            }
            if ("DGBEVEL" == key)
            {
                bool bevel;
                // bool.TryParse accepts only true or false, in any letter case. Any other text,
                // such as 1, gives false.
                bool.TryParse(value, out bevel);
                scheme.DefaultAndGlobalBevel = bevel;
                return;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Color ParseColor(string value)
        {
            int red;
            int green;
            int blue;
            bool parsed;
            string[] parts = value.Split(new string[]
            {
                ","
            }, StringSplitOptions.None);
            // Padding with nulls keeps the indexing below in range. For the value 5,10, the third
            // part is null, so its TryParse fails and blue is 0. The message is printed and the
            // result is red 5, green 10, blue 0. Parts past the third are ignored.
            if (parts.Length < 3)
            {
                Array.Resize(ref parts, 3);
            }
            parsed = int.TryParse(parts[0], out red);
            parsed &= int.TryParse(parts[1], out green);
            parsed &= int.TryParse(parts[2], out blue);
            if (!parsed)
            {
                Console.WriteLine("Error!! Could Not TryParse SpliFileToColor!!");
            }
            // Color.FromArgb throws ArgumentException when a component lies outside 0 to 255, so a
            // value such as 300,0,0 stops the whole Load.
            return Color.FromArgb(red, green, blue);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EgiScheme GetActiveScheme()
        {
            // An EGISCHEME value of 3 gives the key SCHEME3, an unset value gives SCHEME0, and an
            // unknown key falls back to SCHEME0. Schemes stays null until Load runs.
            string schemeNumber = Settings.AlohaIniSettings.GetStringValue("EGISCHEME", "0");
            string schemeKey = string.Format("SCHEME{0}", schemeNumber);
            if (Schemes.ContainsKey(schemeKey))
            {
                return Schemes[schemeKey];
            }
            return Schemes["SCHEME0"];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Font CreateBaseFont(float size = 10F)
        {
            string fontName = Settings.AlohaIniSettings.GetStringValue("ALOHABASEFONT", string.Empty);
            // If ALOHABASEFONT is Arial Bold, the descriptor yields family Arial and style Bold,
            // which gives a bold 10-point Arial by default.
            FontDescriptor descriptor = new FontDescriptor(fontName);
            return new Font(descriptor.GetFamilyName(), size, descriptor.GetStyle());
        }
    }
}
