using System;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    /// <summary>
    /// Marks a request with its relative URL, the result type expected back and the HTTP method to
    /// use. The attribute performs no validation.
    /// </summary>
    public class RestMethodAttribute : Attribute
    {
        private string methodUrl;
        /// <summary>
        /// Gets or sets the relative method URL
        /// </summary>
        public string MethodUrl
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return methodUrl; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { methodUrl = value; }
        }

        private Type expectedResultType;
        /// <summary>
        /// Gets or sets the expected result type
        /// </summary>
        public Type ExpectedResultType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return expectedResultType; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { expectedResultType = value; }
        }

        private HttpMethod httpMethod;
        /// <summary>
        /// Gets or sets the HTTP method
        /// </summary>
        public HttpMethod HttpMethod
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return httpMethod; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { httpMethod = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zallenix.Loyalty.JALLAREL.WebService.RestMethodAttribute"/> class.
        /// </summary>
        /// <param name="urlPath">Url path.</param>
        /// <param name="expectedResult">Expected result.</param>
        /// <param name="method">HTTP method.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RestMethodAttribute(string urlPath, Type expectedResult, HttpMethod method)
        {
            // All three values are stored as given. A null URL or result type is not rejected.
            MethodUrl = urlPath;
            ExpectedResultType = expectedResult;
            // The "this." prefix selects the property, whose name matches its type.
            this.HttpMethod = method;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Zallenix.Loyalty.JALLAREL.WebService.RestMethodAttribute"/> class.
        /// </summary>
        /// <param name="urlPath">Url path.</param>
        /// <param name="expectedResult">Expected result.</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RestMethodAttribute(string urlPath, Type expectedResult)
        {
            MethodUrl = urlPath;
            ExpectedResultType = expectedResult;
            // Without an explicit method, requests default to Post. HttpMethod.Post here resolves
            // to the type member, since the property shares the type's name.
            this.HttpMethod = HttpMethod.Post;
        }
    }
}
