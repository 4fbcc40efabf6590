namespace Base
{
	/// <summary>Rules for accepting a platform-reported display scale factor.</summary>
	public static class ScaleFactor
	{
		/// <summary>The factor used when a platform has no usable figure.</summary>
		public const float Fallback = 1.0f;

		/// <summary>Whether <paramref name="candidate"/> is a real figure rather than a failed read.</summary>
		/// <remarks>
		/// Accepts only positive finite values, so zero, negatives, <code>NaN</code> and infinities are rejected.
		/// </remarks>
		public static bool IsUsable(float candidate)
		{
			// IsFinite is needed because +Infinity passes the > 0 test. NaN already fails it.
			return candidate > 0.0f && float.IsFinite(candidate);
		}

		/// <summary>Accepts <paramref name="candidate"/> when usable, otherwise <see cref="Fallback"/>.</summary>
		public static float Usable(float candidate)
		{
			// Example: 0 or -2 gives 1.0, while 2.5 stays 2.5.
			return IsUsable(candidate) ? candidate : Fallback;
		}
	}
}
