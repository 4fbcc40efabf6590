namespace Base
{
	/// <summary>
	/// Simple result callback! If complete ended with an exception, the exception is evident by complete.exception. 
	/// </summary>
	/// <param name="result">Result of the given call</param>
	public delegate void ResultCallback(Result result);

	/// <summary>
	/// Simple result callback! If complete ended with an exception, the exception is evident by complete.exception. 
	/// </summary>
	/// <param name="result">Result of the given call</param>
	public delegate void ResultCallback<T>(Result<T> result);

	/// <summary>
	/// Callback used when we have multiple Result objects, for instance while enumerating folders!
	/// </summary>
	/// <param name="result">Result of the given call</param>
	public delegate void ResultListCallback(Result[] result);

	/// <summary>
	/// Callback used when we have multiple Result objects, for instance while enumerating folders!
	/// </summary>
	/// <param name="result">Result of the given call</param>
	public delegate void ResultListCallback<T>(Result<T>[] result);
}
