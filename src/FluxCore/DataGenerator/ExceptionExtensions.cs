using System;
using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    public static class ExceptionExtensions
    {
        /// <summary>The exception's facts as log extras: its type, message and stack trace.</summary>
        public static Dictionary<string, object> GetExtra(this Exception exception)
        {
            return new Dictionary<string, object>
            {
                { "ExceptionType", exception.GetType().Name },
                { "ExceptionMessage", exception.Message },
                { "StackTrace", exception.StackTrace }
            };
        }
    }
}
