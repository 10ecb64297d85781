/*
 * Strongly typed delegate that reads one property value from a given instance.
 */
namespace PropertyGetting
{
    internal delegate TProperty PropertyGetter<TInstance, TProperty>(TInstance instance);
}
