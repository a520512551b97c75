/*
 * Runs one request to the server. A request that throws, also from inside a task's Result, reports false
 * instead, and its error is kept in LastError until the next Reset.
 */
using System;

namespace Dropbox
{
	public static class RequestManager
	{
		public static Exception LastError { get; private set; }

		public static bool DoRequest(Action request)
		{
			try
			{
				request();
				return true;
			}
			catch (Exception e)
			{
				LastError = e is AggregateException ? e.GetBaseException() : e;
				return false;
			}
		}

		public static void Reset()
		{
			LastError = null;
		}
	}
}
