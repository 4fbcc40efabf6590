using System;

namespace Zalsabex
{
	// The directory-lock retry is a pure loop behind two seams (acquire-lock + update-path-exists).
	public static class UpdateLockRetry
	{
		public enum Outcome
		{
			Acquired,
			UpdateAlreadyApplied,
			GaveUp,
		}

		// tryAcquireLock / updatePathExists / sleep are caller-supplied seams.
		public static Outcome WaitForLock ( int maxAttempts,
											Func<bool>   tryAcquireLock,
											Func<bool>   updatePathExists,
											Action       sleep )
		{
			// With maxAttempts of zero or less, no seam is called and the result is GaveUp.
			for ( int attempt = 0; attempt < maxAttempts; ++attempt )
			{
				if ( tryAcquireLock() )
					return Outcome.Acquired;

				// If our extracted payload directory is gone, the parent already applied the
				// update end-to-end. Spinning would just keep us from exiting while it waits.
				if ( ! updatePathExists() )
					return Outcome.UpdateAlreadyApplied;

				// The sleep after the final attempt is skipped, so GaveUp returns without a wasted
				// wait.
				if ( attempt + 1 < maxAttempts )
					sleep();
			}

			return Outcome.GaveUp;
		}
	}
}
