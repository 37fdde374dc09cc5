/*
 * Exception whose message joins an object name and a result code, e.g. ("Files", 3) gives
 * "DatabaseObjectName: Files. Result: 3".
 */
using System;

namespace Gardalia.Exceptions
{
    public class UnsupportedDatabaseResultException : GardaliaException
    {
        public UnsupportedDatabaseResultException(string DatabaseObjectName, int Result) :
            base(String.Format("DatabaseObjectName: {0}. Result: {1}", DatabaseObjectName, Result))
        { }
    }
}
