/*
 * Five-level logging contract, from Severe down to Status. The extended interface adds overloads
 * that take an exception, which an implementation may write or ignore.
 */
namespace PrivoZo.Core
{
    using System;

    public interface IEDCLogger
    {
        void Severe(string str);

        void Error(string str);

        void Warning(string str);

        void Info(string str);

        void Status(string str);
    }

    public interface IEDCLoggerEx : IEDCLogger
    {
        void Severe(string str, Exception ex);

        void Error(string str, Exception ex);

        void Warning(string str, Exception ex);

        void Info(string str, Exception ex);

        void Status(string str, Exception ex);
    }
}
