/*
 * Applet whose content is one Grid that stretches to fill the applet; the grid is exposed as
 * ContentContainer, through which its children can be reached.
 */
using System;
using System.Windows.Controls;

namespace Melbevia.Platform.WpfShell
{
    /// <summary>
    /// Summary description for ParseableApplet.
    /// </summary>
    public class ParsableApplet : Applet, ISupportsParsableContent
    {
        /// <summary>
        /// Main controls grid.
        /// </summary>
        public Grid mainGrid = new Grid();

        /// <summary>
        /// Constructs a ParseableApplet.
        /// </summary>
        public ParsableApplet()
        {
            this.mainGrid.Name = "mainGrid";
            // NaN is the WPF value for automatic width, so the grid takes its width from layout
            // rather than a fixed size.
            this.mainGrid.Width = Double.NaN;
            this.mainGrid.HorizontalAlignment =
                System.Windows.HorizontalAlignment.Stretch;
            this.mainGrid.VerticalAlignment =
                System.Windows.VerticalAlignment.Stretch;

            this.Content = mainGrid;
        }

        public Panel ContentContainer
        {
            get { return this.mainGrid; }
        }
    }
}
