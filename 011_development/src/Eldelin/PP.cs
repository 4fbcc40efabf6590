/*
 * Renders any object as readable multi-line text by reflection. Scalars, strings and value types
 * use ToString, and List<T> values are printed item by item with their index. Any other object is
 * printed as a table of its public instance properties and fields, sorted by name. A set of the
 * objects currently being printed, compared by reference, turns cycles into a "<circular Type>"
 * marker, and nested output is indented four spaces per level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Eldelin
{
    public static class PP
    {
        public static string ToPrettyString(
            this object o
            )
        {
            // The set compares by reference, so two distinct objects that are Equals are still
            // both printed in full.
            return _ToString(o, new HashSet<object>(new ReferenceEqualityComparer<object>()));
        }

        private static string _ToString(
            object o, HashSet<object> visited
            )
        {
            if (o == null) {
                return "<null>";
            } else if (o is string) {
                return o.ToString();
            }

            var type = o.GetType();
            if (type.IsPrimitive) {
                return o.ToString();
            } else if (type.IsEnum) {
                return o.ToString();
            } else if (type.IsValueType) {
                return o.ToString();
            } else if (type.IsGenericType &&
                       type.GetGenericTypeDefinition() == typeof(Nullable<>)) {
                if ((bool)type.GetProperty("HasValue").GetValue(o, new object[0])) {
                    return _ToString(type.GetProperty("Value").GetValue(o, new object[0]), visited);
                } else {
                    return "<null>";
                }
            } else if (type.IsGenericType &&
                       type.GetGenericTypeDefinition() == typeof(List<>)) {
                var list = (IList)o;
                if (list.Count == 0) {
                    return "<empty list>";
                }
                // An object is added to visited before its children are printed. Meeting it again
                // further down the same path means a cycle.
                if (!visited.Add(o)) {
                    return string.Format("<circular {0}>", o.GetType().Name);
                }
                var sb = new StringBuilder();
                sb.Append(type + " {\n");
                int i = 0;
                foreach (var item in list) {
                    var ss = _ToString(item, visited);
                    sb.AppendFormat("    {0,-20} : {1}\n", "[" + i + "]", ss.Replace("\n", "\n    "));
                    ++i;
                }
                sb.Append('}');
                // Removing the object after printing means a shared, non-circular reference is
                // printed in full each time it appears.
                visited.Remove(o);
                return sb.ToString();
            }

            if (!visited.Add(o)) {
                return string.Format("<circular {0}>", o.GetType().Name);
            }

            var sorted_table = new SortedDictionary<string, string>();
            // Interfaces come before the concrete type and its base classes. Because only the
            // first occurrence of each name is kept, a name found on an interface wins over a
            // class member of the same name.
            foreach (var tt in _Hierarchy(type)) {
                foreach (var pi in tt.GetProperties(BindingFlags.Public|BindingFlags.Instance)) {
                    // For enumerable objects, the indexer "Item" is replaced by one entry per
                    // enumerated element, "Item[0]", "Item[1]" and so on.
                    if (pi.Name == "Item" && o is IEnumerable) {
                        int i = 0;
                        foreach (var oo in (o as IEnumerable)) {
                            sorted_table["Item[" + (i++) + "]"] = _ToString(oo, visited);
                        }
                    } else if (!sorted_table.ContainsKey(pi.Name)) {
                        string ss;
                        try {
                            ss = _ToString(pi.GetValue(o, new object[0]), visited);
                        } catch (Exception ex) {
                            // Reflection wraps a getter's own exception, so the inner exception is
                            // the one shown.
                            ss = string.Format("<error: {0}>", ex.InnerException);
                        }
                        sorted_table[pi.Name] = ss;
                    }
                }

                foreach (var fi in tt.GetFields(BindingFlags.Public|BindingFlags.Instance)) {
                    if (!sorted_table.ContainsKey(fi.Name)) {
                        string ss;
                        try {
                            ss = _ToString(fi.GetValue(o), visited);
                        } catch (Exception ex) {
                            ss = string.Format("<error: {0}>", ex.InnerException);
                        }
                        sorted_table[fi.Name] = ss;
                    }
                }
            }

            var sb2 = new StringBuilder();
            sb2.Append(type + " {\n");
            foreach (var kvp in sorted_table) {
                var k = kvp.Key;
                var v = kvp.Value;
                // Names are left-aligned in a 20-character column, and the nested value's line
                // breaks gain four spaces so that it lines up under its parent.
                sb2.AppendFormat("    {0,-20} : {1}\n", k, v.Replace("\n", "\n    "));
            }
            sb2.Append('}');

            visited.Remove(o);

            return sb2.ToString().Trim();
        }

        /// <summary>
        /// Yields all interfaces of t first, then t itself and each base type up to object.
        /// </summary>
        private static IEnumerable<Type> _Hierarchy(Type t)
        {
            foreach (var ttt in t.GetInterfaces())
                yield return ttt;
            for (; t != null; t = t.BaseType)
                yield return t;
        }
    }
}
