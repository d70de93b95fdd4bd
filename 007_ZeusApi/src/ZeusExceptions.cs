using System;

namespace ZeusApi
{
    /// <summary>
    /// Thrown when there is no ticket or the server reports NOT_AUTHENTICATED; the retry loops
    /// never retry it.
    /// </summary>
    public class ZeusApiUnauthorizedException : Exception
    {
        public ZeusApiUnauthorizedException() :
            base("The current authentication token is invalid or expired.")
        { }
        public ZeusApiUnauthorizedException(string message) :
            base(message)
        { }
        public ZeusApiUnauthorizedException(string message, Exception inner) :
            base(message, inner)
        { }
    }

    /// <summary>
    /// Base type for server and transport errors; the title and short-name errors derive from it,
    /// so catching it also catches those.
    /// </summary>
    public class ZeusApiNetworkException : Exception
    {
        public ZeusApiNetworkException() :
            base("A network error has occurred.")
        { }
        public ZeusApiNetworkException(Exception inner) :
            base("A network error has occurred.", inner)
        { }
        public ZeusApiNetworkException(string message) :
            base(message)
        { }
        public ZeusApiNetworkException(string message, Exception inner) :
            base(message, inner)
        { }
    }

    /// <summary>
    /// Thrown when an organization with the same title already exists.
    /// </summary>
    public class ZeusApiTitleException : ZeusApiNetworkException
    {
        public ZeusApiTitleException(string message) :
            base(message)
        { }
    }

    /// <summary>
    /// Thrown when an organization, member or device short name is already taken.
    /// </summary>
    public class ZeusApiShortNameException : ZeusApiNetworkException
    {
        public ZeusApiShortNameException(string message) :
            base(message)
        { }
    }
}
