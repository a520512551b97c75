/*
 * Adapts a Func<T, string> into a FormaterBase<T>, so formatting can be supplied as a lambda
 * instead of a subclass.
 */
using System;

namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    public class DelegateFormater<T> : FormaterBase<T>
    {
        protected override string Format(T src)
        {
            return Formater.Invoke(src);
        }

        protected Func<T, string> Formater { get; set; }

        public DelegateFormater(Func<T, string> formater)
        {
            Formater = formater;
        }
    }
}
