namespace ShapeKinds
{
    /// <summary>
    /// Outline of an add-on screen button. DefaultEgiStyle picks Square (POS 6 and older) or
    /// RoundedRectangle (newer, rounded look).
    /// </summary>
    public enum ShapeKind
    {
        Elliptical = 0,
        Square = 1,
        RoundedRectangle = 2,
        SmartRoundedRectangle = 3,
        Trapezoid = 4
    }
}
