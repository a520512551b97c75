/*
 * Wraps a read-only stream with its length and a Read method; the In and Out attributes tell
 * interop marshaling that the callee fills the buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace ObsaDex.CloudServices.Api.SystemWrapper
{
	public interface IReadOnlyStreamWrap : IDisposable
	{
		long Length { get; }
		int Read( [In][Out] byte[] buffer, int offset, int count );
		void Close();
	}
}
