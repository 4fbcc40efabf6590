using System;

namespace Base
{
	/// <summary>
	/// Represents a pair of object of types T, U.  This is a substitute
	/// for the System.Tuple objects, which are not supported by
	/// Unity mono.
	/// </summary>
	/// <typeparam name="TFirst">Type of first object.</typeparam>
	/// <typeparam name="TSecond">Type of the second object.</typeparam>
    [Serializable]
	public struct Pair<TFirst, TSecond>
	{
		#region Public interface

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="first">Value of first element.</param>
		/// <param name="second">Value of second element.</param>
		public Pair(TFirst first, TSecond second)
		{
			// Only this constructor sets the fields. default(Pair) holds default(TFirst) and
			// default(TSecond).
			_first = first;
			_second = second;
		}

		/// <summary>
		/// Gets the value of the first element.
		/// </summary>
		public TFirst First { get { return _first; } }

		/// <summary>
		/// Gets the value of the second element.
		/// </summary>
		public TSecond Second { get { return _second; } }

		/// <summary>
		/// Returns a string representation of the pair ("First", "Second").
		/// </summary>
		/// <returns>Pair as a string.</returns>
		public override String ToString()
		{
			// Calls ToString on both elements, so reference-type elements must be non-null here.
			// Example: Pair(1, "a") gives "(1, a)".
			return "(" + _first.ToString() + ", " + _second.ToString() + ")";
		}

		#endregion // Public interface

		#region Members

		TFirst _first;		// First element.
		TSecond _second;	// Second element.

		#endregion // Members
	}
}
