namespace Base
{
	/// <summary>
	/// Severity levels for log messages
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// Values rise with severity, with All lowest and Off highest.
		/// </summary>
		All = 0,
		Trace = 10,
		Debug = 20,
		Info = 30,
		Warning = 40,
		Error = 50,
		Critical = 60,
		Exception = 70,
		Off = 100
	}
}
