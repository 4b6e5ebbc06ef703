/*
 * A serializable exception with no message of its own; the protected constructor lets
 * serialization rebuild it from stored data.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace RuntimeSupport
{
    [Serializable]
    internal class OpenMPWithMultipleAppdomainsException : Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}
