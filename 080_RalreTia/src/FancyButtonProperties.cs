/*
 * Holds one set of button appearance settings for a container control and pushes changes down to
 * the nested controls that implement IFancyButtonDisplay. Each property setter acts only on a real
 * change. It walks the owner's descendants lazily through GetAllControls and GetDisplayControls,
 * keeps only those whose current value still equals this object's old value, assigns the new value
 * to them, and only then stores it here. Controls whose value was set to something else are left
 * alone, so individual customizations survive a bulk change. The Has* predicates read the stored
 * field, which is why every setter updates that field last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FancyButton;
using System.Windows.Forms;
using System.ComponentModel;

/// <summary>
/// ExpandableObjectConverter lets a PropertyGrid show an instance as an expandable node listing its
/// public properties, for example when it is exposed as a property of a control.
/// </summary>
[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class FancyButtonProperties : IFancyButtonDisplay
{
    /// <summary>
    /// Container whose descendants receive propagated values. When null, a setter only updates the
    /// stored value here.
    /// </summary>
    private Control owner;
    /// <summary>
    /// Each field below plays two parts: it is the value its property reports, and during a change
    /// it is the old value that the matching Has* predicate compares descendants against.
    /// </summary>
    private Color actualBackColor;
    private Color borderColor;
    private Image buttonImage;
    private int cornerRadius;
    private double darkColorFactor;
    private bool drawDisabled;
    private Color endColor;
    private double lightColorFactor;
    private int steps;
    private double roundedEdgePercentage;
    private Color startColor;
    private AlohaFancyButton.FancyButtonStyle style;
    private Color disabledTextColor;
    private AlohaFancyButton.DrawForegroundModeEnum foregroundMode;

    /// <summary>
    /// Starting the colors at Color.Empty means the first change of a color only reaches
    /// descendants whose color is also Empty. style and foregroundMode get no initializer, so they
    /// start at their enum's zero value, and buttonImage starts null.
    /// </summary>
    public FancyButtonProperties(Control owner)
    {
        this.actualBackColor = System.Drawing.Color.Empty;
        this.borderColor = System.Drawing.Color.Empty;
        this.cornerRadius = 6;
        this.darkColorFactor = 0.25;
        this.drawDisabled = true;
        this.endColor = System.Drawing.Color.Empty;
        this.lightColorFactor = 0.75;
        this.steps = 1;
        this.roundedEdgePercentage = 20;
        this.startColor = System.Drawing.Color.Empty;
        this.disabledTextColor = System.Drawing.Color.Gray;
        this.owner = owner;
    }

    /// <summary>
    /// Chains to the single-argument constructor first, so owner is assigned there and every
    /// default is then overwritten. No setter runs, so nothing is pushed to descendants at
    /// construction.
    /// </summary>
    public FancyButtonProperties(Control owner, Color actualBackColor, Color borderColor, Image buttonImage, int cornerRadius, double darkColorFactor, bool drawDisabled, Color endColor, double lightColorFactor, int steps, double roundedEdgePercentage, Color startColor, AlohaFancyButton.FancyButtonStyle style, Color disabledTextColor, AlohaFancyButton.DrawForegroundModeEnum foregroundMode) : this(owner)
    {
        this.actualBackColor = actualBackColor;
        this.borderColor = borderColor;
        this.buttonImage = buttonImage;
        this.cornerRadius = cornerRadius;
        this.darkColorFactor = darkColorFactor;
        this.drawDisabled = drawDisabled;
        this.endColor = endColor;
        this.lightColorFactor = lightColorFactor;
        this.steps = steps;
        this.roundedEdgePercentage = roundedEdgePercentage;
        this.startColor = startColor;
        this.style = style;
        this.disabledTextColor = disabledTextColor;
        this.foregroundMode = foregroundMode;
    }

    /// <summary>
    /// Recursively yields every control under the collection at any depth, each control's own
    /// descendants before the control itself. For example, a panel P holding button B yields B,
    /// then P. A null collection yields nothing. As an iterator, it reads the tree as it stands
    /// when the caller enumerates, not when this is called.
    /// </summary>
    private static IEnumerable<Control> GetAllControls(Control.ControlCollection controls)
    {
        if (controls == null)
        {
            yield break;
        }
        foreach (Control parentControl in controls)
        {
            // Recursion goes as deep as the control tree is nested, and each level adds one live
            // enumerator per yielded item.
            foreach (Control childControl in GetAllControls(parentControl.Controls))
            {
                yield return childControl;
            }
            yield return parentControl;
        }
    }

    /// <summary>
    /// Only descendants are checked, because the walk starts at the owner's Controls collection.
    /// The owner itself is never updated, even if it implements IFancyButtonDisplay. A null owner
    /// yields nothing.
    /// </summary>
    private IEnumerable<IFancyButtonDisplay> GetDisplayControls()
    {
        if (this.owner == null)
        {
            yield break;
        }
        foreach (Control currentControl in GetAllControls(this.owner.Controls))
        {
            if (currentControl is IFancyButtonDisplay)
            {
                // The is test above guarantees that this cast does not produce null.
                yield return currentControl as IFancyButtonDisplay;
            }
        }
    }

    /// <summary>
    /// Yields the items of source that satisfy predicate. A null predicate passes every item, and a
    /// null source yields nothing. Because evaluation is deferred, the predicate runs inside the
    /// setter's foreach, while the field still holds the old value.
    /// </summary>
    private IEnumerable<IFancyButtonDisplay> FilterDisplays(IEnumerable<IFancyButtonDisplay> source, Predicate<IFancyButtonDisplay> predicate)
    {
        if (source == null)
        {
            yield break;
        }
        foreach (IFancyButtonDisplay currentItem in source)
        {
            if (predicate == null || predicate(currentItem))
            {
                yield return currentItem;
            }
        }
    }

    public Color ActualBackColor
    {
        get
        {
            return this.actualBackColor;
        }
        set
        {
            // Assigning the value already stored returns at once. It does not re-push that value
            // to descendants that differ from it.
            if (this.actualBackColor != value)
            {
                // Only builds the lazy pipeline; no control is visited until the foreach below.
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                // HasActualBackColor compares against this.actualBackColor, which at this point
                // still holds the old value.
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasActualBackColor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.ActualBackColor = value;
                }
                // Must come after the loop. The predicate reads this field while the loop runs, so
                // storing first would match only controls that already carry the new value, and
                // none would change.
                this.actualBackColor = value;
            }
        }
    }

    public Color BorderColor
    {
        get
        {
            return this.borderColor;
        }
        set
        {
            // Example: stored BorderColor is Empty, button A has Empty and button B has Red.
            // Setting Blue gives A Blue, leaves B at Red and stores Blue; setting Blue again then
            // does nothing.
            if (this.borderColor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasBorderColor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.BorderColor = value;
                }
                this.borderColor = value;
            }
        }
    }

    public Image ButtonImage
    {
        get
        {
            return this.buttonImage;
        }
        set
        {
            // Image does not overload ==, so this test and HasButtonImage compare references. A
            // separate Image with the same pixels counts as a change. Only descendants holding the
            // very instance stored before are updated.
            if (this.buttonImage != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasButtonImage);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.ButtonImage = value;
                }
                this.buttonImage = value;
            }
        }
    }

    public int CornerRadius
    {
        get
        {
            return this.cornerRadius;
        }
        set
        {
            // No range check, so zero or negative radii are passed to descendants as given.
            if (this.cornerRadius != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasCornerRadius);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.CornerRadius = value;
                }
                this.cornerRadius = value;
            }
        }
    }

    public double DarkColorFactor
    {
        get
        {
            return this.darkColorFactor;
        }
        set
        {
            // Doubles are compared exactly. With a stored 0.25, a descendant holding 0.2500001
            // counts as customized and keeps its value when the factor changes.
            if (this.darkColorFactor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasDarkColorFactor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.DarkColorFactor = value;
                }
                this.darkColorFactor = value;
            }
        }
    }

    public bool DrawWhenDisabled
    {
        get
        {
            return this.drawDisabled;
        }
        set
        {
            // With only two values, any change flips the flag. Descendants already at the new
            // value fail the match against the old one and are skipped.
            if (this.drawDisabled != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasDrawWhenDisabled);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.DrawWhenDisabled = value;
                }
                this.drawDisabled = value;
            }
        }
    }

    public Color EndColor
    {
        get
        {
            return this.endColor;
        }
        set
        {
            // System.Drawing.Color equality also compares whether a color is named. A descendant
            // set to a named color therefore does not match the same ARGB value built from
            // numbers, and is not updated.
            if (this.endColor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasEndColor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.EndColor = value;
                }
                this.endColor = value;
            }
        }
    }

    public double LightColorFactor
    {
        get
        {
            return this.lightColorFactor;
        }
        set
        {
            if (this.lightColorFactor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasLightColorFactor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.LightColorFactor = value;
                }
                this.lightColorFactor = value;
            }
        }
    }

    public int NumberOfSteps
    {
        get
        {
            return this.steps;
        }
        set
        {
            // steps starts at 1; zero or negative counts are not rejected here and reach
            // descendants unchanged.
            if (this.steps != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasNumberOfSteps);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.NumberOfSteps = value;
                }
                this.steps = value;
            }
        }
    }

    public double RoundedEdgePercent
    {
        get
        {
            return this.roundedEdgePercentage;
        }
        set
        {
            // roundedEdgePercentage starts at 20 and is not clamped to any range before being
            // pushed.
            if (this.roundedEdgePercentage != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasRoundedEdgePercent);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.RoundedEdgePercent = value;
                }
                this.roundedEdgePercentage = value;
            }
        }
    }

    public Color StartColor
    {
        get
        {
            return this.startColor;
        }
        set
        {
            if (this.startColor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasStartColor);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.StartColor = value;
                }
                this.startColor = value;
            }
        }
    }

    public AlohaFancyButton.FancyButtonStyle Style
    {
        get
        {
            return this.style;
        }
        set
        {
            // C# enums accept any value of their underlying type, so an undefined style passes
            // this test and is assigned to descendants.
            if (this.style != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasStyle);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.Style = value;
                }
                this.style = value;
            }
        }
    }

    public Color TextColorDisabled
    {
        get
        {
            return this.disabledTextColor;
        }
        set
        {
            // disabledTextColor starts at Gray rather than Empty, so the first change reaches
            // descendants still reporting Gray.
            if (this.disabledTextColor != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasTextColorDisabled);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.TextColorDisabled = value;
                }
                this.disabledTextColor = value;
            }
        }
    }

    public AlohaFancyButton.DrawForegroundModeEnum DrawForegroundMode
    {
        get
        {
            return this.foregroundMode;
        }
        set
        {
            // foregroundMode starts at the enum's zero value, so the first change updates only
            // descendants still at that value.
            if (this.foregroundMode != value)
            {
                IEnumerable<IFancyButtonDisplay> source = this.GetDisplayControls();
                Predicate<IFancyButtonDisplay> predicate = new Predicate<IFancyButtonDisplay>(this.HasDrawForegroundMode);
                IEnumerable<IFancyButtonDisplay> enumerable = this.FilterDisplays(source, predicate);
                foreach (IFancyButtonDisplay ifancyButtonDisplay in enumerable)
                {
                    ifancyButtonDisplay.DrawForegroundMode = value;
                }
                this.foregroundMode = value;
            }
        }
    }

    /// <summary>
    /// Each Has* predicate returns true when a descendant still carries the value this object
    /// holds, meaning it was not customized away from it. Each is used only by the filter in the
    /// matching setter.
    /// </summary>
    private bool HasActualBackColor(IFancyButtonDisplay b)
    {
        return b.ActualBackColor == this.actualBackColor;
    }

    private bool HasBorderColor(IFancyButtonDisplay b)
    {
        return b.BorderColor == this.borderColor;
    }

    private bool HasButtonImage(IFancyButtonDisplay b)
    {
        return b.ButtonImage == this.buttonImage;
    }

    private bool HasCornerRadius(IFancyButtonDisplay b)
    {
        return b.CornerRadius == this.cornerRadius;
    }

    private bool HasDarkColorFactor(IFancyButtonDisplay b)
    {
        return b.DarkColorFactor == this.darkColorFactor;
    }

    private bool HasDrawWhenDisabled(IFancyButtonDisplay b)
    {
        return b.DrawWhenDisabled == this.drawDisabled;
    }

    private bool HasEndColor(IFancyButtonDisplay b)
    {
        return b.EndColor == this.endColor;
    }

    private bool HasLightColorFactor(IFancyButtonDisplay b)
    {
        return b.LightColorFactor == this.lightColorFactor;
    }

    private bool HasNumberOfSteps(IFancyButtonDisplay b)
    {
        return b.NumberOfSteps == this.steps;
    }

    private bool HasRoundedEdgePercent(IFancyButtonDisplay b)
    {
        // An exact double comparison, like the other factor predicates. A percentage that a
        // descendant computed rather than received may differ in its last bits, and that
        // descendant is then skipped.
        return b.RoundedEdgePercent == this.roundedEdgePercentage;
    }

    private bool HasStartColor(IFancyButtonDisplay b)
    {
        return b.StartColor == this.startColor;
    }

    private bool HasStyle(IFancyButtonDisplay b)
    {
        return b.Style == this.style;
    }

    private bool HasTextColorDisabled(IFancyButtonDisplay b)
    {
        return b.TextColorDisabled == this.disabledTextColor;
    }

    private bool HasDrawForegroundMode(IFancyButtonDisplay b)
    {
        // Called once per visited display control on every change of DrawForegroundMode, so the
        // descendant's getter runs across the whole subtree each time.
        return b.DrawForegroundMode == this.foregroundMode;
    }
}
