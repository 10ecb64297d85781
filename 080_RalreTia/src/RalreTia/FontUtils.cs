using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using TelteBex.Config.Loyalty;
using TelteBex;
using FancyButton;


namespace RalreTia
{
    /// <summary>
    /// Keeps a per-control record of fonts this class created so each can be disposed when its
    /// control is disposed. Not marked for COM use.
    /// </summary>
    [ComVisible(false)]
    public class FontUtils
    {
        /// <summary>
        /// a dictionary to hold key->control reference where the dictionary entry
        /// needs to have its associated font disposed before being removed from
        /// the Dictionary
        /// </summary>
        private Dictionary<Control, Font> diCtrlFonts;
        ILogWriter m_logger;
        /// <summary>
        /// Set after the first failed family lookup; from then on GetUserFont returns whatever
        /// GetNewFont produced without swapping in its own Arial.
        /// </summary>
        private bool m_DefaultArialSet = false;


        public FontUtils(ILogWriter logger)
        {
            m_logger = logger;

            // A null logger is replaced so every later m_logger call can run without a null check.
            if (m_logger == null)
                m_logger = new NullLogWriter();
        }

        /// <summary>
        /// if the control has a font set using this library
        /// dispose of it and remove the CtrlFonts entry from the Dictionary
        /// </summary>
        /// <param name="ctrl"></param>
        public void DisposeOfFont(Control ctrl)
        {
            //if the control exists and
            //if the Dictionary exists and                      
            //if the Dictionary contains a key for the specified control
            //then dispose of the font, remove the control associated with the font
            if ((ctrl != null) &&
                ((diCtrlFonts != null) && diCtrlFonts.ContainsKey(ctrl)))
            {
                // The null check guards against an entry added with a null font; the entry is
                // removed either way.
                if (diCtrlFonts[ctrl] != null)
                {
                    diCtrlFonts[ctrl].Dispose();
                    // Clears the stored reference before removal so the disposed font cannot be
                    // read back through the dictionary.
                    diCtrlFonts[ctrl] = null;
                }
                diCtrlFonts.Remove(ctrl);
            }
        }

        /// <summary>
        /// if the Dictionary doesn't exist create it
        /// if the Dictionary already contains an entry     
        /// dispose of the font and remove the control associated with the font
        /// add CtrlFonts entry
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public bool AddFontToDictionary(Control ctrl,
            Font font)
        {
            try
            {
                if (diCtrlFonts == null)
                {
                    diCtrlFonts = new Dictionary<Control, Font>();
                }

                // Dictionary.Add throws on a duplicate key, so an existing entry for this control
                // is disposed and removed first. That disposes the font this control was given
                // earlier, even if it is still in use elsewhere.
                if (diCtrlFonts.ContainsKey(ctrl))
                {
                    // Each call also subscribes ctrl_DisposeFont again, so a control set more than
                    // once gets the handler several times; later calls find no entry and do
                    // nothing.
                    DisposeOfFont(ctrl);
                }

                diCtrlFonts.Add(ctrl, font);
                return true;
            }
            catch (Exception ex)
            {
                m_logger.WriteException("Exception AddFontToDictionary", ex);
            }
            // False means nothing was recorded (for example a null ctrl); callers then skip
            // hooking Disposed.
            return false;
        }

        /// <summary>
        /// return the creation font name, if there is a
        /// problem create the alternate by assigning the
        /// DefaultFontSize
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="emSize"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public Font GetUserFont(string familyName, float emSize, FontStyle style)
        {
            // GetNewFont never returns its own null from a missing family; it falls back to Arial,
            // so a name mismatch here is how a fallback is detected.
            Font font = GetNewFont(familyName, emSize, style);

            // Font.Name differs from the request when GDI+ substituted another family. Only the
            // first mismatch is replaced and logged; the GetNewFont result is then dropped without
            // being disposed.
            if (font.Name != familyName && !m_DefaultArialSet)
            {
                // The fallback ignores emSize and style: always Arial 12 regular.
                font = new Font("Arial", 12f);
                m_DefaultArialSet = true;
                m_logger.Write(LogSeverityLevel.warning, "SetUserFont : Could not create font family \"{0}\" using default font \"{1}\"", familyName, font.Name);
            }
            return font;
        }

        public void SetFont(ref DataGridView ctrl, Font font)
        {
            try
            {
                // Builds a new font from the given one's name, size and style instead of storing
                // the caller's font, so disposing the recorded font never touches the caller's
                // object.
                Font tempFont = GetUserFont(font.Name, font.Size, font.Style);
                ctrl.DefaultCellStyle.Font = tempFont;
                if (AddFontToDictionary(ctrl, ctrl.DefaultCellStyle.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("SetFont", ex);
            }
        }

        private float GetDefaultFontSize(Control ctrl, string strFontSize)
        {
            //default values
            float fontSize = ctrl.Font.Size;

            // override?
            if (!String.IsNullOrEmpty(strFontSize))
            {
                try
                {
                    fontSize = (float)System.Convert.ToDouble(strFontSize);
                }
                catch (Exception ex)
                {

                    m_logger.Write("Exception GetDefaultFontSize invalid font size configuration -> " + ex.Message);
                }
            }

            return fontSize;
        }
        /// <summary>
        /// for the specified control
        /// if an exception occurs use the previously specified font and font
        /// style to recreate it
        /// of
        /// if the font doesn't create use default font
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="fontItem"></param>
        public void SetDefaultFont(ref Label ctrl, FontItem fontItem)
        {
            try
            {

                float fontSize = GetDefaultFontSize(ctrl, fontItem.FontSize);

                // Zero or negative configured sizes fall back to the control's current size.
                fontSize = fontSize > 0 ?
                   fontSize : ctrl.Font.Size;

                // The configured FontItem gives only name and size; the control's existing style
                // is kept.
                FontStyle style = ctrl.Font.Style;                

                ctrl.Font = GetUserFont(fontItem.FontName, fontSize, style);
                if (AddFontToDictionary(ctrl, ctrl.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("SetDefaultFont", ex);
            }
        }

        public void SetDefaultFont(ref FancyButton.AlohaFancyButton ctrl, FontItem fontItem)
        {
            try
            {

                // This overload ignores fontItem.FontSize and keeps the control's current size.
                float fontSize = ctrl.Font.Size;
                ctrl.Font = GetUserFont(fontItem.FontName, fontSize, ctrl.Font.Style);
                if (AddFontToDictionary(ctrl, ctrl.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;                    
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("SetDefaultFont", ex);
            }
        }

        /// <summary>
        /// for the specified control Datagrid
        /// if an exception occurs use the previously specified font and font
        /// style to recreate it
        /// of
        /// if the font doesn't create use default font
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="fontItem"></param>
        public bool SetDefaultFont(ref DataGridView ctrl, FontItem fontItem)
        {
            try
            {
                float fontSize = GetDefaultFontSize(ctrl, fontItem.FontSize);

                fontSize = fontSize > 0 ?
                   fontSize : ctrl.Font.Size;

                ctrl.DefaultCellStyle.Font = GetUserFont(fontItem.FontName, fontSize, ctrl.Font.Style);
                if (AddFontToDictionary(ctrl, ctrl.DefaultCellStyle.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;
                    // True only when the font was recorded and the dispose hook added; a font set
                    // but not recorded still returns false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("MemberRewardInfo.SetDefaultFont", ex);
            }
            return false;

        }

        /// <summary>
        /// for the specified control
        /// if an exception occurs use the previously specified font and font
        /// style to recreate it
        /// of
        /// if the font doesn't create use default font
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="fontItem"></param>
        public void SetDefaultFont(ref GradientRadioButton ctrl, FontItem fontItem)
        {
            try
            {
                // Ignores fontItem.FontSize, as the button overloads do.
                float fontSize = ctrl.Font.Size;

                ctrl.Font = GetUserFont(fontItem.FontName, fontSize, ctrl.Font.Style);
                if (AddFontToDictionary(ctrl, ctrl.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("MemberRewardInfo.SetDefaultFont", ex);
            }
        }

        /// <summary>
        /// for the specified control
        /// if an exception occurs use the previously specified font and font
        /// style to recreate it
        /// of
        /// if the font doesn't create use default font
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="fontItem"></param>
        public void SetDefaultFont(ref GradientButton ctrl, FontItem fontItem)
        {
            try
            {
                float fontSize = ctrl.Font.Size;

                ctrl.Font = GetUserFont(fontItem.FontName, fontSize, ctrl.Font.Style);
                if (AddFontToDictionary(ctrl, ctrl.Font))
                {
                    ctrl.Disposed += ctrl_DisposeFont;
                }
            }
            catch (Exception ex)
            {
                m_logger.WriteException("MemberRewardInfo.SetDefaultFont", ex);
            }
        }

        /// <summary>
        /// Hooked to Control.Disposed so the recorded font is released with its control; sender
        /// must be a Control or the cast throws and is logged.
        /// </summary>
        void ctrl_DisposeFont(object sender, EventArgs e)
        {
            try
            {
                DisposeOfFont((Control)sender);
            }
            catch (Exception ex)
            {
                m_logger.WriteException("ctrl_DisposeFont", ex);
            }
        }

        /// <summary>
        /// Static, so fonts loaded through any FontUtils instance are visible to all of them.
        /// </summary>
        static PrivateFontCollection myFontCollection;
        /// <summary>
        /// used to house the created fonts
        /// </summary>
        protected PrivateFontCollection FontCollection
        {
            get
            {
                if (myFontCollection == null)
                {
                    myFontCollection = new PrivateFontCollection();
                }
                return myFontCollection;
            }
        }

        /// <summary>
        /// add font file to font collection
        /// </summary>
        /// <param name="fontFileName"></param>
        /// <returns></returns>
        public bool AddFontFile(string defaultDirectory, string fontFileName)
        {
            // Returns false for an empty name, a file found nowhere, or any load error, which is
            // swallowed without logging.
            if (!String.IsNullOrEmpty(fontFileName))
            {
                try
                {
                    string fname = fontFileName;
                    // The name is first tried as given (absolute or relative to the working
                    // directory); only if that fails is it joined to defaultDirectory with a
                    // backslash.
                    if ((!File.Exists(fname)) && (!string.IsNullOrEmpty(defaultDirectory)))
                    {
                        //build the font file path using the default directory
                        fname = defaultDirectory
                            + @"\"
                            + fontFileName;
                    }

                    if (File.Exists(fname))
                    {
                        FontCollection.AddFontFile(fname);
                        return true;
                    }
                }
                catch(Exception)
                {
                   
                }
            }
            return false;
        }

        /// <summary>
        /// created a imported font
        /// </summary>
        /// <param name="familyName"></param>
        /// <param name="emSize"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        public Font GetNewFont(string familyName, float emSize, FontStyle style)
        {
            Font newfont = null;
            FontFamily font = null;
            // Sizes outside 0–20 exclusive, including 0, negative and 20, are forced to 12.
            // Example: 24 becomes 12, 19.5 stays.
            if (emSize > 0.0f && emSize < 20.0f)
            {
                m_logger.Write("The emSize is {0}", emSize.ToString());
            }
            else
            {
                m_logger.Write("The emSize is outside the range, using size of 12", emSize.ToString());
                emSize = 12f;
            }

            try
            {
                // determine if the font exists                                                                                                        
                InstalledFontCollection fontCollection = new InstalledFontCollection();
                // No break, so the last family with an exactly matching name wins; matching is
                // case sensitive.
                foreach (FontFamily ff in fontCollection.Families)
                {
                    if (familyName == ff.Name)
                    {
                        font = ff;
                    }
                }

                //found the font
                if (font != null)
                {
                    m_logger.Write("Using new font {0} from installed system fonts", font.Name);
                    // Installed families are created with the requested style, as are fonts from
                    // the private collection.
                    newfont = new Font(font, emSize, style);
                }
                else
                {
                    m_logger.Write("The new font {0} does NOT exist on the system...Checking user defined fonts", familyName);
                    // Always true since the getter creates the collection on demand.
                    if (FontCollection != null)
                    {
                        bool bFontExists = false;
                        foreach (FontFamily ff in FontCollection.Families)
                        {
                            if (ff.Name == familyName)
                            {
                                m_logger.Write("The new font {0} does exist in user defined fonts", familyName);
                                newfont = new Font(ff, emSize, style);
                                bFontExists = true;
                                break;
                            }
                        }

                        if (!bFontExists)
                        {
                            m_logger.Write("The new font {0} does NOT exist in user defined fonts", familyName);
                            // Unknown families yield Arial 12 regardless of the requested size and
                            // style.
                            newfont = new Font("Arial", 12f);
                        }
                    }
                    else
                    {
                        newfont = new Font("Arial", 12f);
                    }
                }

            }
            catch (System.Exception se)
            {
                try
                {
                    m_logger.Write("GetNewFont cannot use the font {0} returning Arial ", familyName);
                    m_logger.WriteException("Reason font cannot be used: ", se);
                    
                    // Repeats the size range test because the catch can run before newfont is set.
                    if (emSize > 0.0f && emSize < 20.0f)
                    {
                        newfont = new Font("Arial", emSize);
                    }
                    else
                    {                       
                        newfont = new Font("Arial", 12f);
                    }
                    return newfont;
                }
                catch(Exception e)
                {
                    m_logger.WriteException("GetNewFont",e);
                }
            }

            // Null only if even the Arial fallback in the catch failed.
            return newfont;

        }
    }
}
