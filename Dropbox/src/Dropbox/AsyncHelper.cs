/*
 * Runs an action on a thread-pool worker and returns at once, calling SetThreadCultureInfo on that
 * worker first.
 */
using System;
using System.Threading;

namespace Dropbox
{
	public static class AsyncHelper
	{
		public static void SetThreadCultureInfo() 
		{
		}

		public static void Invoke(Action action)
		{
			ThreadPool.QueueUserWorkItem(delegate
			{
				SetThreadCultureInfo();
				action();
			});
		}
	}
}
