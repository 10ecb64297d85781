/*
 * Wraps a reflected method so that it looks like a REST handler that takes one HttpRequest. The
 * constructor copies the target's parameter metadata, then emits a static DynamicMethod that calls
 * the target's own body with a non-virtual call. It also invokes that method once with default
 * arguments. Invoke reads a JObject from the request and matches its properties to parameters by
 * name, falling back to declared defaults. It calls the dynamic method and maps the return value.
 * Attribute queries always report a POST handler attribute whose pattern is the method name
 * anchored between "^/" and "$".
 */
namespace SyveTix.REST
{
	using System;
	using System.Globalization;
	using System.Net;
	using System.Reflection;
	using System.Reflection.Emit;

	using Http;
	using TelteBex;
	using Newtonsoft.Json.Linq;
	using System.Collections.Generic;

	/// <summary>
	/// The wrapped instance is passed as argument 0 of the dynamic method for instance targets, so
	/// it is used whatever obj a caller passes to Invoke.
	/// </summary>
	public class RESTMethodInfo<T> : MethodInfo
	{
		MethodInfo underlying;
		ILogWriter debout;

		/// <summary>
		/// The object every instance call is made on. Its runtime type decides interface resolution
		/// and owns the dynamic method.
		/// </summary>
		T wrappedObj;
		DynamicMethod dynamicMethod;

		public RESTMethodInfo(MethodInfo m, T wrappedObj)
			: this(m, wrappedObj, new NullLogWriter())
		{
		}

		/// <summary>
		/// The single parameter reported by GetParameters; only its type is overridden, as
		/// HttpRequest.
		/// </summary>
		class RESTParameterInfo : ParameterInfo
		{
			public override Type ParameterType
			{
				get
				{
					return typeof(HttpRequest);
				}
			}
		}

		/// <summary>
		/// A snapshot of one real parameter of the target. Invoke uses the name for the JSON
		/// lookup, the type for conversion, and the attributes and default for fallback.
		/// </summary>
		private class RESTMethodParameterInfo
		{
			public RESTMethodParameterInfo(Type parameterType, ParameterAttributes attributes, string name, object defaultValue)
			{
				this.ParameterType = parameterType;
				this.Attributes = attributes;
				this.Name = name;
				this.DefaultValue = defaultValue;
			}

			public Type ParameterType { get; private set; }
			public ParameterAttributes Attributes { get; private set; }
			public string Name { get; private set; }
			public object DefaultValue { get; private set; }
		}

		private readonly List<RESTMethodParameterInfo> _parameterInfos = new List<RESTMethodParameterInfo>();

		public RESTMethodInfo(MethodInfo m, T wrappedObj, ILogWriter debout)
		{
			this.underlying = m;
			this.debout = debout;
			this.wrappedObj = wrappedObj;

			foreach (ParameterInfo pi in this.underlying.GetParameters()) {
				_parameterInfos.Add(new RESTMethodParameterInfo(pi.ParameterType, pi.Attributes, pi.Name, pi.DefaultValue));
			}
			// The parameter snapshot must already be filled before FirstCall runs, because
			// FirstCall builds one default argument per entry.
			this.dynamicMethod = this.CreateNonVirtualDynamicMethod(this.underlying, wrappedObj.GetType());
			this.FirstCall();
		}

		public DynamicMethod CreateNonVirtualDynamicMethod(MethodInfo method, Type objectType)
		{
			debout.WriteFunctionStart("CreateNonVirtualDynamicMethod", method, objectType);
			DynamicMethod result = null;
			try {
				// A direct call needs a method with a body: an interface method is resolved to the
				// wrapped object's implementation of it.
				if (method.DeclaringType.IsInterface) {
					InterfaceMapping map = objectType.GetInterfaceMap(method.DeclaringType);
					method = map.TargetMethods[Array.IndexOf(map.InterfaceMethods, method)];
				}
				// Instance methods need the target object as argument 0, so every real parameter
				// is shifted by one. For example, instance Foo(int a, string b) gives types
				// [objectType, int, string] and size 3.
				int offset = method.IsStatic ? 0 : 1;
				ParameterInfo[] parameters = method.GetParameters();
				int size = parameters.Length + offset;

				debout.Write(LogLevel.DebugLevel2, "size == {0}", size);

				Type[] types = new Type[size];
				if (offset > 0) {
					types[0] = objectType;
					debout.Write(LogLevel.DebugLevel2, "types[0] == {0}", types[0]);
				}
				for (int i = offset; i < size; i++) {
					types[i] = parameters[i - offset].ParameterType;
					debout.Write(LogLevel.DebugLevel2, "types[{0}] == {1}", i, types[i]);
				}

				// Owning the dynamic method by objectType lets its body reach that type's
				// non-public members.
				result = new DynamicMethod("NonVirtualInvoker_" + method.Name, method.ReturnType,
					types, objectType);

				ILGenerator generator = result.GetILGenerator();
				// Each argument is loaded in order and passed through unchanged. OpCodes.Call, not
				// Callvirt, runs exactly the resolved body, even when an override exists.
				for (int i = 0; i < types.Length; i++) {
					generator.Emit(OpCodes.Ldarg, i);
				}
				generator.Emit(OpCodes.Call, method);
				generator.Emit(OpCodes.Ret);
			} catch (Exception e) {
				debout.WriteException("CreateNonVirtualDynamicMethod", e);
				result = null;
			} finally {
				debout.WriteFunctionReturning("CreateNonVirtualDynamicMethod", result);
			}
			return result;
		}

		/// <summary>
		/// Calls the target once with the instance and a default for every parameter. Any exception
		/// is logged and swallowed, so the constructor always finishes. If building the dynamic
		/// method failed, the null field makes this call fail in the same way.
		/// </summary>
		void FirstCall()
		{
			debout.WriteFunctionStart(LogLevel.DebugLevel2, "FirstCall");
			try {
				List<object> parameters = new List<object>();
				if (!this.underlying.IsStatic) {
					debout.WriteCustom("RESTDebug", "First Parameter {0}", this.wrappedObj);
					parameters.Add(this.wrappedObj);
				}
				foreach (RESTMethodParameterInfo parameter in this._parameterInfos) {
					debout.WriteCustom("RESTDebug", "Getting parameter value for {0}", parameter.Name);

					// get the value
					Type parameterType = parameter.ParameterType;
					object instance = GetDefault(parameterType);

					parameters.Add(instance);
				}

				// call the wrapped function
				this.dynamicMethod.Invoke(this.wrappedObj, BindingFlags.Default, null, parameters.ToArray(), CultureInfo.CurrentCulture);
			} catch (Exception e) {
				this.debout.WriteException("FirstCall", e);
			} finally {
				debout.WriteFunctionEnd(LogLevel.DebugLevel2, "FirstCall");
			}
		}

		/// <summary>
		/// Value types get their zero value, for example int gives 0, and reference types give
		/// null.
		/// </summary>
		public static object GetDefault(Type type)
		{
			if (type.IsValueType) {
				return Activator.CreateInstance(type);
			}
			return null;
		}

		/// <summary>
		/// The inherit flag is ignored. For a method named Ping, the single attribute carries
		/// "^/Ping$" with POST.
		/// </summary>
		public override object[] GetCustomAttributes(bool inherit)
		{
			return new RESTHandlerAttribute[]
			{
                new RESTHandlerAttribute(string.Format("^/{0}$", this.underlying.Name), RESTHandlerAttribute.MethodType.POST )
			};
		}

		/// <summary>
		/// Returns true when attributeType is RESTHandlerAttribute or one of its base types or
		/// interfaces. For example, typeof(Attribute) gives true; every other type gives false.
		/// </summary>
		public override bool IsDefined(Type attributeType, bool inherit)
		{
			if (typeof(RESTHandlerAttribute).IsAssignableFrom(attributeType)) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Callers see one HttpRequest parameter; the target's real parameters are only in
		/// _parameterInfos.
		/// </summary>
		public override ParameterInfo[] GetParameters()
		{
			return new RESTParameterInfo[]
			{
				new RESTParameterInfo(),
			};
		}

		public override MethodImplAttributes GetMethodImplementationFlags()
		{
			return this.underlying.GetMethodImplementationFlags();
		}

		public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, CultureInfo culture)
		{
			// parameters[0] must be an HttpRequest; the cast fails otherwise.
			HttpRequest request = (HttpRequest)parameters[0];
			JObject data = request.GetValue<JObject>();
			this.debout.WriteCustom("RESTDebug", "In Invoke, req = {0}, data = {1}", request, data);
			this.debout.WriteCustom("RESTDebug", "In Invoke for {0} with data {1}", this.underlying.Name, data != null ? data.ToString(Newtonsoft.Json.Formatting.Indented) : "null");
			try {
				List<object> invokeArguments = new List<object>();
				if (!this.underlying.IsStatic) {
					this.debout.WriteCustom("RESTDebug", "First Parameter {0}", this.wrappedObj);
					invokeArguments.Add(this.wrappedObj);
				}

				foreach (RESTMethodParameterInfo param in this._parameterInfos) {
					this.debout.WriteCustom("RESTDebug", "Getting parameter value for {0}", param.Name);

					// get the value
					Type parameterType = param.ParameterType;
					object instance = null;
					try {
						// A missing property makes the JObject indexer return null, and ToObject
						// then throws, as does a null data object. Both paths lead to the fallback
						// below.
						instance = data[param.Name].ToObject(parameterType);
					} catch (Exception e) {
						this.debout.WriteException("RESTMethod.Invoke (in loop)", e);
						// For example, for Add(int a, int b = 5) and body {"a":2}, the arguments
						// become [instance, 2, 5]. Without the default on b, an
						// ArgumentNullException names "b".
						if ((param.Attributes & ParameterAttributes.HasDefault) == ParameterAttributes.HasDefault) {
							instance = param.DefaultValue;
						} else {
							throw new ArgumentNullException(param.Name);
						}
					}

					invokeArguments.Add(instance);
				}

				this.debout.WriteCustom("RESTDebug", "Data Collected, ready to invoke {0} ", this.underlying.Name);

				// This only runs when the RESTDebug channel is on, and it lists the emitted
				// signature.
				if (this.debout.IsCustomDeboutOn("RESTDebug")) {
					// Make sure we have the parameters correct.
					foreach (ParameterInfo pi in this.dynamicMethod.GetParameters()) {
						this.debout.WriteCustom("RESTDebug", "parameterInfo Name: {0}, ParameterType: {1}", pi.Name, pi.ParameterType);
					}
				}

				// call the wrapped function
				object result = this.dynamicMethod.Invoke(this.wrappedObj, invokeAttr, binder, invokeArguments.ToArray(), culture);

				return this.ConvertReturn(this.underlying.ReturnType, result);
			} catch (System.Reflection.TargetInvocationException e) {
				this.debout.WriteException("RESTMethodInfo.Invoke (TIE)", e);
				RESTException exception = new RESTException(HttpStatusCode.InternalServerError, e.InnerException.Message);
				throw new TargetInvocationException(exception);
			} catch (Exception e) {
				this.debout.WriteException("RESTMethodInfo.Invoke", e);
				RESTException exception = new RESTException(HttpStatusCode.InternalServerError, e.Message);
				throw new TargetInvocationException(exception);
			} finally {
				this.debout.WriteCustom("RESTDebug", "Invoke Complete");
			}
		}

		/// <summary>
		/// Maps by the target's declared return type, not by the runtime value. Any type other than
		/// void or HttpStatusCode is wrapped with status OK and the Json serializer, even when the
		/// value is null.
		/// </summary>
		private object ConvertReturn(Type returnType, object invoke)
		{
			this.debout.WriteFunctionStart("ConvertReturn", returnType, invoke);
			// If the method is void, return a null (we should be being accessed via a post, so there should be
			// no content anyway).
			if (returnType == typeof(void)) {
				return null;
			}

			// Status code should just passthrough
			if (returnType == typeof(HttpStatusCode)) {
				return invoke;
			}

			return new RESTResponseObject(HttpStatusCode.OK, invoke, ContentSerializer.Json);
		}

		public override object[] GetCustomAttributes(Type attributeType, bool inherit)
		{
			return new RESTHandlerAttribute[]
			{
				new RESTHandlerAttribute( string.Format("^/{0}$", this.underlying.Name), RESTHandlerAttribute.MethodType.POST)
			};
		}

		/// <summary>
		/// Must stay in step with ConvertReturn so that the reported type matches what Invoke
		/// returns.
		/// </summary>
		public override Type ReturnType
		{
			get
			{
				// If the method is void, return a null (we should be being accessed via a post, so there should be
				// no content anyway).
				if (this.underlying.ReturnType == typeof(void)) {
					return typeof(void);
				}

				// Status code should just passthrough
				if (this.underlying.ReturnType == typeof(HttpStatusCode)) {
					return typeof(HttpStatusCode);
				}

				return typeof(RESTResponseObject);
			}
		}

		/// <summary>
		/// This and the remaining members report the wrapped method itself, so name, declaring
		/// type, handle and attributes are the original's.
		/// </summary>
		public override MethodInfo GetBaseDefinition()
		{
			return this.underlying.GetBaseDefinition();
		}
		public override ICustomAttributeProvider ReturnTypeCustomAttributes
		{
			get { return this.underlying.ReturnTypeCustomAttributes; }
		}
		public override string Name
		{
			get { return this.underlying.Name; }
		}
		public override Type DeclaringType
		{
			get { return this.underlying.DeclaringType; }
		}
		public override Type ReflectedType
		{
			get { return this.underlying.ReflectedType; }
		}
		public override RuntimeMethodHandle MethodHandle
		{
			get { return this.underlying.MethodHandle; }
		}
		public override MethodAttributes Attributes
		{
			get { return this.underlying.Attributes; }
		}
	}
}
