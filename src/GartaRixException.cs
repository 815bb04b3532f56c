/*
 * Exception type that only passes a message to the base Exception.
 */
using System;

public class GartaRixException: Exception
{
    public GartaRixException(string messange)
        : base(messange) { }
}
