// Stand-in for the recording server's driver framework: the exceptions that a driver throws.
using System;

namespace VideoOS.Platform.DriverFramework.Exceptions
{
    public class MIPDriverException : Exception
    {
        public MIPDriverException(string message)
            : base(message)
        {
        }
    }

    public class ConnectionLostException : MIPDriverException
    {
        public ConnectionLostException(string message)
            : base(message)
        {
        }
    }
}
