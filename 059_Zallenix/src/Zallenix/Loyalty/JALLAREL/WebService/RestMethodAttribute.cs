using System;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    /// <summary>
    /// Marks a request with its relative URL, the result type expected back and the HTTP method to
    /// use. The attribute performs no validation.
    /// </summary>
    public class RestMethodAttribute : Attribute
    {
        private string BxN3MpXcEv;
        /// <summary>
        /// Gets or sets the relative method URL
        /// </summary>
        public string MethodUrl
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return BxN3MpXcEv; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { BxN3MpXcEv = value; }
        }

        private Type I3q3E6Hv1u;
        /// <summary>
        /// Gets or sets the expected result type
        /// </summary>
        public Type ExpectedResultType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return I3q3E6Hv1u; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { I3q3E6Hv1u = value; }
        }

        private HttpMethod TUw3UM7QlG;
        /// <summary>
        /// Gets or sets the HTTP method
        /// </summary>
        public HttpMethod HttpMethod
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return TUw3UM7QlG; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { TUw3UM7QlG = value; }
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
