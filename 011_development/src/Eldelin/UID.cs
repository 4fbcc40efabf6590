using System;

namespace Eldelin
{
	/// <summary>
	/// A utility class for generating, encoding, decoding and analyzing
	/// unique IDs (UIDs) which we use throughout the system as IDs.
	/// Using GUIDs is bulky so we base64 encode them into an (almost) 
	/// 24byte string. They are also not pretty. 
	/// </summary>
	public static class UID
	{
		public static string GetUID()
		{
			return EncodeGUID( Guid.NewGuid() );
		}

		/// <summary>
		/// 16 bytes encode to 24 base64 chars ending in "==". Dropping the padding leaves 22 chars.
		/// '/' becomes '-', while '+' is kept.
		/// </summary>
		public static string EncodeGUID( Guid g )
		{
			// We replace / with - because software somewhere chokes on
			// /'s or maybe Uri pukes.
			return Convert.ToBase64String( g.ToByteArray() ).Replace("/", "-").Replace("=", "");
		}

		/// <summary>
		/// 32 hex digits without hyphens, a form TryDecodeGUID accepts by its length.
		/// </summary>
		public static string EncodeGUIDLong(Guid g)
		{
			return g.ToString("N");
		}

		/// <summary>
		/// Decodes an Id which has been encoded using the EncodeGUID method.
		/// This method may throw an exception showing the invalid id.
		/// </summary>
		/// <param name="id">ID to decode</param>
		/// <returns>The encapsulated guid</returns>
		public static Guid DecodeGUID( String id )
		{
			Guid retval;
			// The switch uses the untrimmed length, so surrounding whitespace changes only the
			// message, not the decoding.
			if (!TryDecodeGUID( id, out retval ))
				switch (id.Length)
				{
				case 22:
				case 23:
				case 24:
					throw new Exception("UID {" + id + "} is not a base64 encoded GUID");
				case 32:
					throw new Exception("UID {" + id + "} is not a GUID (but is 32 chars)");
				case 36:
					throw new Exception("UID {" + id + "} is not a GUID (but is 36 chars)");
				default:
					throw new Exception("UID {" + id + "} is not a GUID (len is " + id.Length + ")");
				}
			return retval;
		}

		/// <summary>
		/// Decodes an Guid which has been encoded using the EncodeGUID method.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="g"></param>
		/// <returns>true iff success, otherwise out param g is Guid.Empty</returns>
		public static bool TryDecodeGUID( String id, out Guid g )
		{
			// id must not be null: Trim runs outside the try and would throw instead of returning
			// false.
			id = id.Trim();
			try
			{
				switch (id.Length)
				{
				// The 22 and 23 char cases restore the padding that EncodeGUID strips.
				case 22:
					return TryDecodeGUID(id + "==", out g);
				case 23:
					return TryDecodeGUID(id + "=", out g);
				case 24:
					// '-' maps back to '/'. A string that does not decode to exactly 16 bytes
					// makes the Guid constructor throw, which the catch turns into false.
					g = new Guid(Convert.FromBase64String(id.Replace("-", "/")));
					return true;
				// 32 chars is the "N" form and 36 the hyphenated "D" form.
				case 32:
					g = new Guid(id);
					return true;
				case 36:
					g = new Guid(id);
					return true;
				default:
					g = Guid.Empty;
					return false;
				}
			}
			catch
			{
				g = Guid.Empty;
				return false;
			}
		}
	}
}
