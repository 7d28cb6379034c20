/*
 * Defines a serializable exception type, with or without a message, for reporting BBCode parsing
 * errors.
 */
using System;

namespace CodeKicker.BBCode
{
    [Serializable]
    public class BBCodeParsingException : Exception
    {
        public BBCodeParsingException()
        {
        }

        public BBCodeParsingException(string message)
            : base(message)
        {
        }
    }
}
