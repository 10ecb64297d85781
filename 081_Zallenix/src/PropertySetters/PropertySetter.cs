/*
 * Strongly typed delegate that writes a value to one property of an instance.
 */
namespace PropertySetters
{
    internal delegate void PropertySetter<TInstance, TProperty>(TInstance instance, TProperty value);
}
