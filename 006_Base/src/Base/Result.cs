namespace Base;

/// <summary>
/// A status value describing the result of a function. To use this correctly within a function, <br />
/// always return a Result type that is initialized with one of the Result <br />
/// values.
/// </summary>
public readonly struct Status
{
    /// <summary>
    /// Equality compares the wrapped strings ordinally and case-sensitively, so any string, listed
    /// here or not, is a valid Status and equals the field with the same text.
    /// </summary>
    public static readonly Status Success = new("Success");
    // This represents a duplicate entry
    public static readonly Status Duplicate = new("Duplicate");
    // One or more requested things don't exist (appointment you want to attend, UID used when trying to login...etc)
    public static readonly Status NotFound = new("NotFound");
    // server responded with an HTTP 304 Not Modified
    public static readonly Status NotModified = new("NotModified");
    public static readonly Status NotImplemented = new("NotImplemented");
    public static readonly Status NotSupported = new("NotSupported");
    public static readonly Status NotLoggedIn = new("NotLoggedIn");
    public static readonly Status NetworkError = new("NetworkError");
    public static readonly Status InvalidArgument = new("InvalidArgument");
    public static readonly Status NetworkTimeout = new("NetworkTimeout");
    public static readonly Status Unauthorized = new("Unauthorized");
    public static readonly Status MissingMethod = new("MissingMethod");
    public static readonly Status NotAvailable = new("NotAvailable");
    public static readonly Status UnexpectedError = new("UnexpectedError");
    public static readonly Status Canceled = new("Canceled");
    public static readonly Status Pending = new("Pending");
    public static readonly Status InvalidProtocolVersion = new("InvalidProtocolVersion");
    public static readonly Status InvalidRequest = new("InvalidRequest");
    public static readonly Status InvalidRemoteData = new("InvalidRemoteData");
    public static readonly Status QuotaExceeded = new("QuotaExceeded");
    public static readonly Status InvalidOperation = new("InvalidOperation");
    public static readonly Status ServiceUnavailable = new("ServiceUnavailable");

    private readonly string _str;
    public Status(string s)
    {
        _str = s;
    }
    /// <summary>
    /// Lets a plain string be returned or compared as a Status, so "Success" equals Status.Success.
    /// </summary>
    public static implicit operator Status(string s)
    {
        return new Status(s);
    }
    public static implicit operator string(Status s)
    {
        return s._str;
    }
    public override string ToString()
    {
        return _str;
    }
    public override bool Equals(object? other)
    {
        return other is Status status && status._str == _str;
    }

    public override int GetHashCode()
    {
        return _str.GetHashCode();
    }
    public static bool operator==(Status a, Status b)
    {
        return a._str == b._str;
    }
    public static bool operator==(string a, Status b)
    {
        return a == b._str;
    }
    public static bool operator==(Status a, string b)
    {
        return a._str == b;
    }
    public static bool operator!=(Status a, Status b)
    {
        return a._str != b._str;
    }
    public static bool operator!=(string a, Status b)
    {
        return a != b._str;
    }
    public static bool operator!=(Status a, string b)
    {
        return a._str != b;
    }
}

/// <summary>
/// The result returned by a function.
/// @param Status - A code that represents how the function completed.
/// </summary>
public class Result
{
    public Status Status { get; private set; }
    public string? ErrorText { get; private set; }

    /// <summary>
    /// Copies status and error text, so a callee's result can be passed on unchanged.
    /// </summary>
    public Result(Result result) : this(result.Status, result.ErrorText)
    {
    }

    public Result(Status status) : this(status, null)
    {
    }

    public Result(Status status, string? errortext)
    {
        Status = status;
        ErrorText = errortext;
    }

    public bool IsSuccess => Status == Status.Success;

    /// <summary>
    /// Anything but Success counts as failure, including Pending and NotModified.
    /// </summary>
    public bool IsFailure => Status != Status.Success;

    public override string ToString()
    {
        // ErrorText is left out when null, e.g. Result[Status=NotFound].
        if (ErrorText != null)
            return $"Result[Status={Status}, ErrorText={ErrorText}]";
        else
            return $"Result[Status={Status}]";
    }

    /// <summary>
    /// Lets a method returning Result return a bare Status such as Status.NotFound, with ErrorText
    /// null.
    /// </summary>
    public static implicit operator Result(Status s) => new Result(s);
}
