/*
 * Wraps another access token provider so that only one GetAccessTokenAsync call reaches it at a
 * time; other callers wait asynchronously on a one-slot semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class ThreadSafeAccessTokenProvider : IOauth2AccessTokenProvider, IDisposable
	{
		private readonly IOauth2AccessTokenProvider _wrappedProvider;
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
		private bool isDisposed;

		public ThreadSafeAccessTokenProvider(IOauth2AccessTokenProvider wrappedProvider)
		{
			_wrappedProvider = wrappedProvider;
		}

		public string ClientId
		{
			get { return _wrappedProvider.ClientId; }
		}

		public async Task<ObsaDexAccessToken> GetAccessTokenAsync()
		{
			// The finally releases the slot even when the wrapped call throws, so one failure does
			// not block every later caller.
			await _semaphore.WaitAsync().ConfigureAwait(false);
			try
			{
				return await _wrappedProvider.GetAccessTokenAsync().ConfigureAwait(false);
			}
			finally
			{
				_semaphore.Release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes only the semaphore, and only once; the wrapped provider is left alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (isDisposed)
			{
				return;
			}

			if (disposing)
			{
				_semaphore.Dispose();
			}

			isDisposed = true;
		}
	}
}
