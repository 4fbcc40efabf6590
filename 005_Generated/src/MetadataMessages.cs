using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Messaging;

/// <summary>Registers the metadata catalogue: every binary message by its schema and type id, every message by name.</summary>
public static class MetadataMessages
{
    public static void Init()
    {
        CatalogueRegistration.Register(typeof(MetadataMessages).Assembly);
    }
}

/// <summary>Registers the message classes of one assembly of the catalogue.</summary>
public static class CatalogueRegistration
{
    public static void Register(Assembly asm)
    {
        var types = asm.GetTypes().Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null).ToList();
        foreach (var t in types)
        {
            var ctor = t.GetConstructor(Type.EmptyTypes);
            MessageTypeManager.RegisterCustomInstantiate(t, () => (IMessage)ctor.Invoke(null));
        }

        var binary = types.Where(t => typeof(IBinaryMessage).IsAssignableFrom(t))
            .Select(t => (IBinaryMessage)Activator.CreateInstance(t)).ToList();
        foreach (var m in binary)
        {
            var ctor = m.GetType().GetConstructor(Type.EmptyTypes);
            BinaryMessageEnvironment.RegisterType(m.SchemaId, m.TypeId, () => (IBinaryMessage)ctor.Invoke(null));
        }
        foreach (var schema in binary.GroupBy(m => m.SchemaId))
        {
            // the schema's hash: its types, by id and name
            var list = string.Join("\n", schema.OrderBy(m => m.TypeId).Select(m => m.TypeId + ":" + m.MessageTypeName));
            using var sha = SHA1.Create();
            var hash = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(list)).Select(b => b.ToString("x2")));
            BinaryMessageEnvironment.RegisterSchema(schema.Key, asm.GetName().Name + "/" + schema.Key, hash);
        }
    }
}
