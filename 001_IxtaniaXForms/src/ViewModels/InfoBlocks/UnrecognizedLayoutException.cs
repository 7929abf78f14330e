/*
 * Exception for a layout that cannot be recognized; BuildInfoGroup catches it and rebuilds the
 * group without a layout.
 */
using System;

namespace Ixtania.XForms.ViewModels.InfoBlocks
{
    public class UnrecognizedLayoutException : Exception
    {
        public UnrecognizedLayoutException()
        {
        }

        public UnrecognizedLayoutException(string message) : base(message)
        {
        }


        public UnrecognizedLayoutException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
