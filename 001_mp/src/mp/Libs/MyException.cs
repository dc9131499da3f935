/*
 * Exception type that adds only a parameterless constructor.
 */
using System;

namespace mp.Libs
{
    public class MyException : Exception
    {
        public MyException()
        {
        }
    }
}
