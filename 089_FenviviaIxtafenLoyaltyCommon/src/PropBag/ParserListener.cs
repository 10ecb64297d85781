namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// Callbacks of PropertyBagStreamParser. The object a begin call returns is the context handed
    /// to the children and to the matching end call.
    /// </summary>
    public interface ParserListener
    {
        object beginPropertyBag(string name, int numFields, object outerContext);
        void endPropertyBag(object bagContext, string name, int numFields, object outerContext);
        void onNamedValuePair(string name, byte dataType, object value, object context);
        object beginArray(string name, int numElements, object outerContext);
        void endArray(object arrayContext, string name, int numElements, object outerContext);
    }
}
