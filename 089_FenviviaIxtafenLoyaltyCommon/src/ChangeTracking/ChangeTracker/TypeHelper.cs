/*
 * Reads the property named in a lambda, such as x => x.Name or () => this.Name, and returns its
 * PropertyInfo or just its name. All public overloads pass the lambda to GetPropertyInternal,
 * which takes the member access from the lambda body.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.ChangeTracking.ChangeTracker
{
    public class TypeHelper
    {
        private static PropertyInfo GetPropertyInternal(LambdaExpression p)
        {
            MemberExpression member;
            // A value-type property read through Func<TObject, object> is wrapped in a Convert
            // node, so its operand holds the member access. Any body that is not a member access,
            // or a member that is a field rather than a property, makes a cast here fail.
            if (p.Body is UnaryExpression)
            {
                UnaryExpression ue = (UnaryExpression)p.Body;
                member = (MemberExpression)ue.Operand;
            }
            else
            {
                member = (MemberExpression)p.Body;
            }

            return (PropertyInfo)member.Member;
        }

        public static string GetPropertyName<TObject>(Expression<Func<TObject, object>> p)
        {
            return GetPropertyNameInternal(p);
        }

        public static string GetPropertyName<TObject, T>(Expression<Func<TObject, T>> p)
        {
            return GetPropertyNameInternal(p);
        }

        public static string GetPropertyName<T>(Expression<Func<T>> p)
        {
            return GetPropertyNameInternal(p);
        }

        private static string GetPropertyNameInternal(LambdaExpression p)
        {
            return GetPropertyInternal(p).Name;
        }

        public static PropertyInfo GetProperty<TObject>(Expression<Func<TObject, object>> p)
        {
            return GetPropertyInternal(p);
        }

        public static PropertyInfo GetProperty<TObject, T>(Expression<Func<TObject, T>> p)
        {
            return GetPropertyInternal(p);
        }

        public static PropertyInfo GetProperty<T>(Expression<Func<T>> p)
        {
            return GetPropertyInternal(p);
        }
    }
}
