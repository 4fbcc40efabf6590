/*
 * Creates message objects from a type name and caches a constructor delegate per name in a shared,
 * locked dictionary, so the assembly scan runs once for each name it resolves. Names that match no
 * loaded IMessage type yield a DynamicMessage carrying that name. Callers can register their own
 * factory per type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Messaging
{
	public static class MessageTypeManager
	{
		private static Dictionary<string, MessageInstantiateFunction> __instantiatemap = new Dictionary<string, MessageInstantiateFunction>();
		private static readonly object[] __emptyobjects = Array.Empty<object>();
		[RequiresUnreferencedCode("Performs dynamic type lookup by name across loaded assemblies and constructor invocation for message deserialization. Message types are registered at runtime; trimming may remove unreferenced message types unless preserved via descriptors or attributes.")]
		public static IMessage GetInstance(string name)
		{
			MessageInstantiateFunction cb;
			lock (__instantiatemap)
			{
				if (__instantiatemap.TryGetValue(name, out cb))
				{
					return cb();
				}
			}
			Type tp = null;
			// Takes the first loaded assembly whose GetType finds the name and whose type
			// implements IMessage; GetType needs the full namespace-qualified name.
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				tp = asm.GetType(name);
				if (tp != null && typeof(IMessage).IsAssignableFrom(tp))
					break;
				tp = null;
			}
			if (tp == null)
			{
			    // Unresolved names are not cached, so each such call scans again.
			    DynamicMessage dm = new DynamicMessage();
                Base.Log.WriteTrace("Creating DynamicMessage for Type: " + name);
				dm.MessageTypeName = name;
				return dm;
			}
			ConstructorInfo cons = tp.GetConstructor(Type.EmptyTypes);
			cb = delegate { return (IMessage) cons.Invoke(__emptyobjects); };
			lock(__instantiatemap)
				__instantiatemap[name] = cb;
			return cb();
		}
		public static void RegisterCustomInstantiate(Type tp, MessageInstantiateFunction cb)
		{
			__instantiatemap[tp.FullName] = cb;
		}
	}
}
