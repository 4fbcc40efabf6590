using System;
using System.IO;

#nullable enable

namespace Zalsabex
{
	public static class UpdateSwap
	{
		// On success, bundlePath/Contents is the updated version. On a failure before the final
		// move completes, the function rolls back by removing updatePath and, if oldDirPath is
		// non-null, moving oldDirPath/Contents back into place.
		public static SwapResult PerformAtomicSwap (
			string  bundlePath,
			string  updatePath,
			string? oldDirPath,
			string  newDirPath,
			string  appName )
		{
			var result = new SwapResult();
			try
			{
				// Move new contents into the pre-allocated new dir.
				result.FailedAt = FailedStep.MoveUpdateContentsToNewDir;
				Directory.Move ( Path.Combine ( updatePath, "Contents" ), Path.Combine ( newDirPath, "Contents" ) );

				// Remove the update slot — it's now empty.
				result.FailedAt = FailedStep.DeleteEmptyUpdatePath;
				// This delete is non-recursive, so anything left in updatePath makes it throw
				// before the bundle's Contents is touched.
				Directory.Delete ( updatePath );

				// Move the current build's content out of the way so we can swap in the update.
				result.FailedAt = FailedStep.MoveBundleContentsToOldDir;
				Directory.Move ( Path.Combine ( bundlePath, "Contents" ), Path.Combine ( oldDirPath!, "Contents" ) );

				// Move the update into place.
				result.FailedAt = FailedStep.MoveNewDirContentsToBundle;
				Directory.Move ( Path.Combine ( newDirPath, "Contents" ), Path.Combine ( bundlePath, "Contents" ) );

				// Success.
				result.FailedAt = FailedStep.None;
				return result;
			}
			catch ( Exception e )
			{
				result.Exception = e;
				result.RollbackInvoked = true;

				bool rollbackOk = TryRollback ( bundlePath, updatePath, oldDirPath, appName );
				result.RollbackSucceeded = rollbackOk;

				// Quarantine only when rollback failed, since a successful rollback has already
				// removed updatePath.
				if ( ! rollbackOk )
				{
					string? qp;
					result.Quarantined = TryQuarantineUpdatePath ( updatePath, out qp );
					result.QuarantinePath = qp;
				}

				return result;
			}
		}

		// Stable parent for quarantined update trees.
		public static string QuarantineRoot
		{
			get
			{
				return Path.Combine ( Path.GetTempPath(), "zalsabex-update-quarantine" );
			}
		}

		// Like Directory.Delete(recursive: true), but retries after granting full access
		// when the first attempt fails. Errors are silently ignored — this is best-effort cleanup.
		static void TryForceDelete ( string dir )
		{
			try
			{
				Directory.Delete ( dir, true );
			}
			catch
			{
				try
				{
					// A first delete can fail on entries without owner write or execute; granting
					// owner rwx lets the retry descend and remove them.
					GrantFullAccessRecursive ( dir );
					Directory.Delete ( dir, true );
				}
				catch { }
			}
		}

		static void GrantFullAccessRecursive ( string root )
		{
			// Root's mode is set before enumerating it, because listing a directory needs read and
			// execute. Every call is wrapped, so failures here are skipped.
			try { File.SetUnixFileMode ( root, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute ); }
			catch { }

			try
			{
				foreach ( string dir in Directory.EnumerateDirectories ( root ) )
					GrantFullAccessRecursive ( dir );

				foreach ( string file in Directory.EnumerateFiles ( root ) )
				{
					try { File.SetUnixFileMode ( file, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute ); }
					catch { }
				}
			}
			catch { }
		}

        public static bool TryRollback ( string bundlePath, string updatePath, string? oldDirPath, string appName )
		{
			try
			{
				// Remove the now-wrong update slot.
				if ( Directory.Exists ( updatePath ) )
					Directory.Delete ( updatePath, recursive: true );

				// Restore the original build's Contents.
				if ( oldDirPath != null )
				{
					string backupContents = Path.Combine ( oldDirPath, "Contents" );
					if ( Directory.Exists ( backupContents ) )
					{
						string bundleContents = Path.Combine ( bundlePath, "Contents" );
						// Directory.Move throws when the destination exists, so a Contents already
						// in the bundle is kept and the backup stays under oldDirPath.
						if ( ! Directory.Exists ( bundleContents ) )
							Directory.Move ( backupContents, bundleContents );
					}
				}

				return true;
			}
			catch
			{
				return false;
			}
		}

		// Best-effort: move the update-extract dir out of the way so a future relaunch
		// doesn't retry a known-broken update. Returns true if the move happened.
		static bool TryQuarantineUpdatePath ( string updatePath, out string? quarantinePath )
		{
			// quarantinePath is null on every false return.
			quarantinePath = null;
			try
			{
				// A missing updatePath counts as success, with quarantinePath left null.
				if ( ! Directory.Exists ( updatePath ) )
					return true; // already gone — nothing to do

				// Remove any previous quarantine dirs from prior updates first.
				DeletePriorQuarantines ( updatePath );

				// Grant full access on the update tree before attempting the move.
				try { GrantFullAccessRecursive ( updatePath ); }
				catch { /* continue anyway — the move will report a clearer failure */ }

				// The "N" GUID format has no hyphens, so each name is unique and matches the
				// "<name>.quarantined-*" pattern in DeletePriorQuarantines.
				string baseName = Path.GetFileName ( updatePath ) + ".quarantined-" + Guid.NewGuid().ToString ( "N" );

				// Prefer the temp parent.
				try
				{
					Directory.CreateDirectory ( QuarantineRoot );
					quarantinePath = Path.Combine ( QuarantineRoot, baseName );
					Directory.Move ( updatePath, quarantinePath );
					return true;
				}
				catch
				{
					// Temp dir unwritable — fall back to the update's parent folder.
					string? parent = Path.GetDirectoryName ( updatePath );
					// A path with no parent rethrows the temp-dir error, which the outer catch
					// turns into false.
					if ( parent == null )
						throw;

					quarantinePath = Path.Combine ( parent, baseName );
					Directory.Move ( updatePath, quarantinePath );
					return true;
				}
			}
			catch
			{
				quarantinePath = null;
				return false;
			}
		}

		// Walk both quarantine root dirs and remove any "<name>.quarantined-*" entries
		// so we don't accumulate stale temp dirs over many updates.
		// Best-effort — errors are silently ignored.
		static void DeletePriorQuarantines ( string updatePath )
		{
			try
			{
				string prefix = Path.GetFileName ( updatePath ) + ".quarantined-*";

				string tempRoot = QuarantineRoot;
				if ( Directory.Exists ( tempRoot ) )
				{
					foreach ( string dir in Directory.EnumerateDirectories ( tempRoot, prefix ) )
						TryForceDelete ( dir );
				}

				string? parent = Path.GetDirectoryName ( updatePath );
				if ( parent != null && Directory.Exists ( parent ) )
				{
					foreach ( string dir in Directory.EnumerateDirectories ( parent, prefix ) )
						TryForceDelete ( dir );
				}
			}
			catch { /* ignore */ }
		}

		public class SwapResult
		{
			public FailedStep   FailedAt;
			public Exception?   Exception;
			public bool         RollbackInvoked;
			public bool         RollbackSucceeded;
			public bool         Quarantined;
			public string?      QuarantinePath;
		}

		public enum FailedStep
		{
			None                    = 0,
			MoveUpdateContentsToNewDir = 1,
			DeleteEmptyUpdatePath      = 2,
			MoveBundleContentsToOldDir = 3,
			MoveNewDirContentsToBundle = 4,
		}
	}
}
