namespace Fenvivia.Ixtafen.Loyalty.Common.DataTypes {
    /// <summary>
    /// Base of the API's string value types; 062's request logger prints a property of this
    /// kind as its value.
    /// </summary>
    public abstract class AbstractStringType {
    }
}
