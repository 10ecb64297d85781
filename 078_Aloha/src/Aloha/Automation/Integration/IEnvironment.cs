/*
 * Puts environment-variable reads and writes and process exit behind an interface.
 */
using System;

namespace Aloha.Automation.Integration {
    public interface IEnvironment {
        /// <summary>
        /// Reads take an EnvironmentVariableTarget, while SetEnvironmentVariable below takes none.
        /// </summary>
        string GetEnvironmentVariable( string name , EnvironmentVariableTarget target ) ;

        void SetEnvironmentVariable( string name , string value ) ;

        void Exit( int exitCode ) ;
    }
}
