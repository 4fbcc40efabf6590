using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Messaging
{
	public class BinaryMessageTypeNotFoundException : Exception
	{
		public BinaryMessageTypeNotFoundException() { }
		public BinaryMessageTypeNotFoundException(string s) : base(s) { }
	}

	public static class BinaryMessageEnvironment
	{
		//bump the second componet when the binary format changes -- should only be when the internal
		//binary encoding format changes. this is the version of BinaryMessageEnvironment.cs, and the
		//other C++ / Java files necessary to read / write that format in each language.
		const int CodeVersion = 1;
		static object _lock = new object();


		public static string VersionString {
			get {
				lock(_lock) {
					var versionstring= new System.Text.StringBuilder();

					// bump the second componet (CodeVersion) when the binary format changes -- should only be when
					// the internal binary encoding format changes. this is the version of BinaryMessageEnvironment.cs, and the
					// other C++ / Java files necessary to read / write that format in each language.
					foreach(var kv in _schemas) {
						versionstring.AppendFormat("messaging:{0}\n", CodeVersion);
						versionstring.AppendFormat("{0}:{1}\n", kv.Key, kv.Value);
					}

					return versionstring.ToString();
				}
			}
		}

		public static void RegisterSchema(int schemaid, string name, string schemahash)
		{
			lock(_lock) {
				Base.Log.WriteDebug("[messaging/binary] registered schema {0}: {1} ({2})", name, schemahash, schemaid);
				// Registering an existing schema id overwrites its hash.
				_schemas[schemaid] = schemahash;
			}
		}
		public static void RegisterType(int schemaid, int typeid, Func<IBinaryMessage> cons)
		{
			lock(_lock) {
				// Schema id goes in the high 32 bits and type id in the low 32, e.g. schema 2,
				// type 5 gives 0x0000000200000005. The uint cast keeps a negative type id from
				// sign-extending over the schema bits. Registering the same pair again replaces
				// the constructor.
				ulong constructorIndex = (ulong)(schemaid) << 32 | (uint) typeid;
				_constructors[constructorIndex] = cons;
			}
		}
		public static IBinaryMessage Create(int schemaid, int typeid, string typename = null)
		{
			lock(_lock) {
				try {
					// This key must be built exactly as in RegisterType, or registered types will
					// not be found.
					ulong constructorIndex = (ulong)(schemaid) << 32 | (uint) typeid;
					var cons = _constructors[constructorIndex];
					// The constructor runs while the lock is held, so it must not call back into
					// this class from another thread and wait on it.
					return cons();
				} catch(System.Collections.Generic.KeyNotFoundException) {
					if(typename != null) 
						throw new Exception(string.Format("Could not find Constructor for {0}", typename));
					throw new Exception(string.Format("Could not find Constructor for type id {0}:{1}", schemaid, typeid));
				}
			}
		}
		static Dictionary<ulong, Func<IBinaryMessage>> _constructors =
			new Dictionary<ulong, Func<IBinaryMessage>>();
		// map of named schemas and their hashes (hex encoded)
		// they are in this dictionary to enforce versioning between schemas at the time a connection is made,
		// and to allow a tag of some kind to be propogated upwards to higher level protocols. At the moment no higher level
		// functionality is built to enforce schema versions and names. That's easy enough to do with PELRAVIA or other 
		// text based protocols.
		static SortedDictionary<int, string> _schemas = new SortedDictionary<int, string>();
	}
	public static class BinaryMessageHelper
	{
		/// <summary>
		/// Wire layout is schema id, type id, then the body; Decode reads them back in that order.
		/// </summary>
		public static Base.ByteBuffer Encode(IBinaryMessage m) {
			using (var b = new Base.ByteBufferStream()) {
				BinaryMessageUtils.WriteInteger(m.SchemaId, b);
				BinaryMessageUtils.WriteInteger(m.TypeId, b);
				m.Serialize(b);
				return b.Buffer.Retain();
			}
		}

		public static IBinaryMessage Decode(Base.ByteBuffer buf) { return Decode(buf.Data); }
		public static IBinaryMessage Decode(byte[] r) {
			int offset = 0;
			int schemaid = BinaryMessageUtils.ReadInteger(r, ref offset);
			int typeid = BinaryMessageUtils.ReadInteger(r, ref offset);

			// An unregistered schema and type pair throws here instead of returning null.
			IBinaryMessage m = BinaryMessageEnvironment.Create(schemaid, typeid);
			m.Deserialize(r, ref offset);
			return m;
		}
	}
}
