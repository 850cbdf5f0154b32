/*
 * Defines an exception that converters throw, carrying only a message.
 */
using System;
using Cylavel.Common;

namespace Cylavel.Tags.EU
{
    public class ConversionException : Exception
    {
        public ConversionException(string msg)
            : base(msg)
        {
        }
    }
}
