namespace Base;

/// <summary>Stored data was written by a newer version of its format than this code reads.</summary>
public class InvalidVersionException : Exception
{
    public InvalidVersionException(string message) : base(message) { }
}
