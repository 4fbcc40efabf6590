namespace Base;

/// <summary>A Result that carries a value when it is a success.</summary>
public class Result<T> : Result
{
    public T Value { get; }

    /// <summary>
    /// Built from a value, the result is always Success. The other constructors leave Value at its
    /// default.
    /// </summary>
    public Result(T value) : base(Status.Success) { Value = value; }
    public Result(Status status) : base(status) { }
    public Result(Status status, string errortext) : base(status, errortext) { }
    public Result(Result result) : base(result) { }

    /// <summary>
    /// These conversions let a method returning Result&lt;T&gt; return a plain T or a Status.
    /// </summary>
    public static implicit operator Result<T>(T value) => new Result<T>(value);
    public static implicit operator Result<T>(Status s) => new Result<T>(s);
}
