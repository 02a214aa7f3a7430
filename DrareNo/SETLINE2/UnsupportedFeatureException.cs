/*
 * Exception whose only content is the message it is given.
 */
using System;

namespace DrareNo.SETLINE2 {
    public class UnsupportedFeatureException : Exception 
    {
        public UnsupportedFeatureException(string message) : base(message) {}
    }
}
