/*
 * Exception thrown by FeatureProvider when features are added before its AppContextProvider is
 * set; the protected constructor supports standard exception deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace ObsaDex.ExtensibilityFramework.Composition.Exceptions
{
	public class AppContextProviderIsNullException : Exception
	{
		public AppContextProviderIsNullException()
		{
		}

		public AppContextProviderIsNullException(string message)
			: base(message)
		{
		}

		public AppContextProviderIsNullException(string message, Exception inner)
			: base(message, inner)
		{
		}

		protected AppContextProviderIsNullException(
			SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
	}
}
