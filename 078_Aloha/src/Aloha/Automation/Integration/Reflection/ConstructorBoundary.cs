/*
 * Wraps a reflected constructor so callers can invoke it and read its parameters through the
 * IConstructor interface instead of ConstructorInfo. The static ConvertTo helper maps one array to
 * another element by element. TypeBoundary also uses it to wrap fields, constructors and
 * properties.
 */
namespace Aloha.Automation.Integration.Reflection
{
    using System.Reflection;

    public class ConstructorBoundary : IConstructor
    {
        private readonly ConstructorInfo m_Constructor;

        public ConstructorBoundary(ConstructorInfo constructor)
        {
            m_Constructor = constructor;
        }

        public object Invoke(params object[] parameters)
        {
            return m_Constructor.Invoke(parameters);
        }

        public IParameterInfo[] GetParameters()
        {
            // Builds a new array of ParameterInfoBoundary wrappers on every call, keeping the
            // order that reflection reports.
            return ConvertTo<ParameterInfoBoundary, ParameterInfo>(m_Constructor.GetParameters(), info => new ParameterInfoBoundary(info));
        }

        public int NumberOfParameters
        {
            // Counts by rebuilding the whole wrapper array, so each read allocates.
            get { return GetParameters().Length; }
        }

        public System.Type DeclaringType
        {
            get { return m_Constructor.DeclaringType; }
        }

        /// <summary>
        /// Returns an array of the same length and order as the input. Ensure.VariableIsNotNull
        /// rejects a null element before the creator sees it, and an empty input gives an empty
        /// array.
        /// </summary>
        public static T[] ConvertTo<T, V>(V[] parameters, Function<V, T> creator)
        {
            T[] values = new T[parameters.Length];

            for (int index = 0; index < parameters.Length; index++)
            {
                V parameter = parameters[index];
                Ensure.VariableIsNotNull(parameter, "parameter");

                values[index] = creator(parameter);
            }
            return values;
        }

        public override string ToString()
        {
            return string.Format("Constructor for {0}", m_Constructor.DeclaringType.FullName);
        }
    }
}
