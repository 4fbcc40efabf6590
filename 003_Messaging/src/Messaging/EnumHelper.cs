using System;

namespace Messaging
{
    /// <summary>
    /// static helper methods for parsing enum fields
    /// </summary>
    public static class EnumHelper
    {        
        /// <summary>
        /// Cache per enum type, keyed by its full name: member name to int value. It is built once
        /// per type; if two threads race, TryAdd keeps the first map, and both maps hold the same
        /// entries.
        /// </summary>
        static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Generic.Dictionary<string, int>> _cached = 
            new System.Collections.Concurrent.ConcurrentDictionary<string, System.Collections.Generic.Dictionary<string, int>>();

        /// <summary>
        /// sets an enum field and adds unrecognized values to the info section of dynamicmessage, setting the enumtype to Messaging_Unknown
        /// </summary>
        /// <param name="fieldname"></param>
        /// <param name="t"></param>
        /// <param name="val"></param>
        /// <param name="dynamicmessage"></param>
        public static object SetFieldParse(string fieldname, Type t, object val, ref DynamicMessage dynamicmessage)
        {
            // val must be a string; any other type throws InvalidCastException here.
            string sval = (string)val;
            System.Collections.Generic.Dictionary<string, int> map;
            string name = t.FullName;            
            if(EnumHelper._cached.TryGetValue(name, out map))
            {
                int enumval;
                if(map.TryGetValue(sval, out enumval))
                {
                    return enumval;
                }
                else
                {
                    if(dynamicmessage==null)
                    {
                        dynamicmessage = new DynamicMessage();
                    }
                    dynamicmessage.SetField(fieldname, val);
                    // A name with no matching member keeps its raw text in dynamicmessage under
                    // fieldname and maps to Messaging_Unknown. Enum.Parse throws if t has no such
                    // member.
                    return Enum.Parse(t, "Messaging_Unknown");
                }
            }
            map = new System.Collections.Generic.Dictionary<string, int>();
            foreach (var item in t.GetFields())
            {
                if(item.IsLiteral)
                {
                    // Unboxes to int, so this holds only for enums whose underlying type is int.
                    map[item.Name] = (int)item.GetValue(null);
                }
            }
            _cached.TryAdd(name, map);

            // The map is now cached, so this call returns from the lookup branch above.
            return SetFieldParse(fieldname, t, val, ref dynamicmessage);
        }

        /// <summary>
        /// the text form of a field value that did not arrive as type t (text coders hand every
        /// scalar on as a string), for t.Parse
        /// </summary>
        public static object GetFieldUnnumerate(Type t, object val, ref DynamicMessage dynamicmessage)
        {
            return val as string ?? Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
