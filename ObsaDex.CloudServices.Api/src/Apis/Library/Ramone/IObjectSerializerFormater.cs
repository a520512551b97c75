namespace ObsaDex.CloudServices.Api.Apis.Library.Ramone
{
    using System;

    /// <summary>
    ///     Object encapsulating a method for taking an object an converting it into a string
    /// </summary>
    public interface IObjectSerializerFormater
    {
        /// <summary>
        ///     Executes the formater method
        /// </summary>
        /// <param name="src">The object to be converted to a string</param>
        /// <returns>The string representation for the object</returns>
        string Format(object src);
    }
}
