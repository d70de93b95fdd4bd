/*
 * Five exception types that each derive from ZeusApiNetworkException and only pass a message to
 * its constructor. A handler that catches ZeusApiNetworkException therefore also catches all five,
 * and none of them takes an inner exception.
 */
namespace ZeusApi
{
    public class ZeusApiNotFoundException : ZeusApiNetworkException
    {
        public ZeusApiNotFoundException(string message)
            : base(message)
        {
        }
    }

    public class ZeusApiParameterException : ZeusApiNetworkException
    {
        public ZeusApiParameterException(string message)
            : base(message)
        {
        }
    }

    public class ZeusApiAccountDisabledException : ZeusApiNetworkException
    {
        public ZeusApiAccountDisabledException(string message)
            : base(message)
        {
        }
    }

	public class ZeusApiRateLimitException : ZeusApiNetworkException
	{
		public ZeusApiRateLimitException(string message)
			: base(message)
		{
		}
	}

	public class ZeusApiEmailException : ZeusApiNetworkException
	{
		public ZeusApiEmailException(string message)
			: base(message)
		{
		}
	}
}
