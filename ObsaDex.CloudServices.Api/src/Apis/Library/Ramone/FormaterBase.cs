/*
 * Gives the untyped Format(object) entry point a typed override: null passes through as null, an
 * object of the wrong type throws ArgumentException, and anything else is cast to T and formatted.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public abstract class FormaterBase<T> : IObjectSerializerFormater
    {
        protected abstract string Format(T src);

        public string Format(object src)
        {
            if (src == null)
                return null;
            if (!(src is T))
                throw new ArgumentException(String.Format("Cannot format {0} in {1} - expected {2}.", src.GetType().ToString(), this.GetType(), typeof(T)));
            return Format((T)src);
        }
    }
}
