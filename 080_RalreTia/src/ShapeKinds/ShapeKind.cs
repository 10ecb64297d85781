namespace ShapeKinds
{
    /// <summary>
    /// Outline of an add-on screen button. DefaultEgiStyle casts 1 (POS 6 and older) or 2 (newer,
    /// rounded look) to it.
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
