/*
 * Defines a tagged value for analytics properties. PropertyValueType names ten kinds, five scalars
 * and their array forms, and PropertyValue pairs one of those tags with a boxed value. Values
 * enter through typed constructors and implicit conversions, which widen ints to long, shift
 * DateTimes to UTC and copy sequences into fresh arrays. WriteTo emits the tag as an int followed
 * by the value, and the byte[]/ref pos constructor reads the same layout back, so their two
 * switches must stay in step. ToString and ToJson render the same value as text or as JSON-ready
 * objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Base;
using Eldelin;
using Inv = System.Globalization.CultureInfo;

namespace Zalsabex.Analytics
{
    /// <summary>
    /// The numeric values are written as the tag in the binary form, so renumbering or reusing one
    /// breaks reading bytes written earlier.
    /// </summary>
    public enum PropertyValueType
    {
        INTEGER = 0,
        FLOAT = 1,
        TIMESTAMP = 2,
        BOOLEAN = 3,
        STRING = 4,
        INTEGER_REPEATED = 5,
        FLOAT_REPEATED = 6,
        TIMESTAMP_REPEATED = 7,
        BOOLEAN_REPEATED = 8,
        STRING_REPEATED = 9
    }

    public sealed class PropertyValue
    {
        private PropertyValueType _type;
        /// <summary>
        /// Holds a boxed long, double, DateTime, bool or string, or an array of one of these,
        /// matching _type, or null; every switch below casts to that exact type, so a mismatch
        /// throws InvalidCastException.
        /// </summary>
        private object            _value;

        /// <summary>
        /// Nothing here checks that value fits type; for INTEGER it must be a boxed long, since
        /// unboxing a boxed int as long throws.
        /// </summary>
        public PropertyValue(PropertyValueType type, object value)
        {
            _type = type;
            _value = value;
        }

        /// <summary>
        /// Gets the data type of the property
        /// </summary>
        public PropertyValueType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the property value as a byte array
        /// </summary>
        internal byte[] ToArray()
        {
            // Buffers the WriteTo output in memory and returns it as one array.
            using (var ms = new MemoryStream())
            {
                WriteTo(ms);
                return ms.ToArray();
            }
        }

        internal void WriteTo(Stream s)
        { 
            // The tag goes first so the reading constructor can choose the decoder before it reads
            // the value.
            BinaryHelper.WriteInteger((int)_type, s);
            switch (_type)
            {
                case PropertyValueType.INTEGER:
                    BinaryHelper.WriteLong((long)_value, s);
                    return;
                case PropertyValueType.FLOAT:
                    BinaryHelper.WriteDouble((double)_value, s);
                    return;
                case PropertyValueType.TIMESTAMP:
                    BinaryHelper.WriteDateTime((DateTime)_value, s);
                    return;
                case PropertyValueType.BOOLEAN:
                    BinaryHelper.WriteBoolean((bool)_value, s);
                    return;
                case PropertyValueType.STRING:
                    BinaryHelper.WriteString((string)_value, s);
                    return;
                case PropertyValueType.INTEGER_REPEATED:
                    BinaryHelper.WriteLongList((long[])_value, s);
                    return;
                case PropertyValueType.FLOAT_REPEATED:
                    BinaryHelper.WriteDoubleList((double[])_value, s);
                    return;
                case PropertyValueType.TIMESTAMP_REPEATED:
                    BinaryHelper.WriteDateTimeList((DateTime[])_value, s);
                    return;
                case PropertyValueType.BOOLEAN_REPEATED:
                    BinaryHelper.WriteBooleanList((bool[])_value, s);
                    return;
                case PropertyValueType.STRING_REPEATED:
                    BinaryHelper.WriteStringList((string[])_value, s);
                    return;
            }
            // Reached only for a tag outside the ten defined values, e.g. (PropertyValueType)10;
            // by then the tag has already been written to s.
            throw new InvalidOperationException($"Invalid Type: {_type}");
        }

        /// <summary>
        /// Reads the layout WriteTo produces, starting at pos; pos is passed by ref into each read,
        /// so on return it sits after this value and the caller can decode the next one from the
        /// same buffer.
        /// </summary>
        internal PropertyValue(byte[] r, ref int pos)
        {
            _type = (PropertyValueType)BinaryHelper.ReadInteger(r, ref pos);
            switch (_type)
            {
                case PropertyValueType.INTEGER:
                    _value = BinaryHelper.ReadLong(r, ref pos);
                    return;
                case PropertyValueType.FLOAT:
                    _value = BinaryHelper.ReadDouble(r, ref pos);
                    return;
                case PropertyValueType.TIMESTAMP:
                    _value = BinaryHelper.ReadDateTime(r, ref pos);
                    return;
                case PropertyValueType.BOOLEAN:
                    _value = BinaryHelper.ReadBoolean(r, ref pos);
                    return;
                case PropertyValueType.STRING:
                    _value = BinaryHelper.ReadString(r, ref pos);
                    return;
                case PropertyValueType.INTEGER_REPEATED:
                    _value = BinaryHelper.ReadLongList(r, ref pos);
                    return;
                case PropertyValueType.FLOAT_REPEATED:
                    _value = BinaryHelper.ReadDoubleList(r, ref pos);
                    return;
                case PropertyValueType.TIMESTAMP_REPEATED:
                    _value = BinaryHelper.ReadDateTimeList(r, ref pos);
                    return;
                case PropertyValueType.BOOLEAN_REPEATED:
                    _value = BinaryHelper.ReadBooleanList(r, ref pos);
                    return;
                case PropertyValueType.STRING_REPEATED:
                    _value = BinaryHelper.ReadStringList(r, ref pos);
                    return;
            }
            // An unknown tag throws after pos has already moved past the tag.
            throw new InvalidOperationException($"Invalid Type: {_type}");
        }

        public override string ToString()
        {
            // A null value of any type prints as an empty string.
            if (_value == null) return "";
            switch (_type)
            {
                case PropertyValueType.INTEGER:
                    return _value.ToString();
                case PropertyValueType.FLOAT:
                    return _value.ToString();
                case PropertyValueType.TIMESTAMP:
                    // Scalar timestamps use the round-trip "o" format, which keeps full precision
                    // and the Kind marker.
                    return ((DateTime)_value).ToString("o");
                case PropertyValueType.BOOLEAN:
                    return _value.ToString();
                case PropertyValueType.STRING:
                    return _value.ToString();
                case PropertyValueType.INTEGER_REPEATED:
                    // Array forms join elements with commas and no spaces, e.g. long[] {1, 2, 3}
                    // gives "1,2,3"; an empty array gives "".
                    return string.Join(",", ((long[])_value).Select(x => x.ToString()));
                case PropertyValueType.FLOAT_REPEATED:
                    return string.Join(",", ((double[])_value).Select(x => x.ToString()));
                case PropertyValueType.TIMESTAMP_REPEATED:
                    return string.Join(",", ((DateTime[])_value).Select(x => x.ToString()));
                case PropertyValueType.BOOLEAN_REPEATED:
                    return string.Join(",", ((bool[])_value).Select(x => x.ToString()));
                case PropertyValueType.STRING_REPEATED:
                    // Strings are joined as they stand, so an element that itself contains a comma
                    // shows as two pieces in the output.
                    return string.Join(",", ((string[])_value));
            }
            throw new InvalidOperationException($"Invalid Type: {_type}");
        }

        /// <summary>
        /// Returns a value ready to place in a JSON document: numbers, bools and strings as their
        /// boxed values, timestamps as round-trip "o" strings, and arrays as a JList of boxed
        /// elements.
        /// </summary>
        internal object ToJson()
        {
            switch (_type)
            {
                case PropertyValueType.INTEGER:
                    return _value;
                case PropertyValueType.FLOAT:
                    return _value;
                case PropertyValueType.TIMESTAMP:
                    return ((DateTime)_value).ToString("o");
                case PropertyValueType.BOOLEAN:
                    return _value;
                case PropertyValueType.STRING:
                    return _value;
                case PropertyValueType.INTEGER_REPEATED:
                    return new JList(((long[])_value).Select(x => (object)x));
                case PropertyValueType.FLOAT_REPEATED:
                    return new JList(((double[])_value).Select(x => (object)x));
                case PropertyValueType.TIMESTAMP_REPEATED:
                    // Each timestamp is turned into a string, while the other array kinds keep
                    // their elements boxed as they are.
                    return new JList(((DateTime[])_value).Select(x => (object)x.ToString("o")));
                case PropertyValueType.BOOLEAN_REPEATED:
                    return new JList(((bool[])_value).Select(x => (object)x));
                case PropertyValueType.STRING_REPEATED:
                    return new JList(((string[])_value).Select(x => (object)x));
            }
            throw new InvalidOperationException($"Invalid Type: {_type}");
        }

        /// <summary>
        /// The typed getters below cast _value directly and throw InvalidCastException when the
        /// getter does not match the stored type, e.g. DoubleValue on an INTEGER value holding a
        /// boxed long.
        /// </summary>
        public bool IsNull => _value == null;
        public string StringValue => (string)_value;
        /// <summary>
        /// Convert.ToInt32 accepts the boxed long an INTEGER holds, e.g. 42L gives 42, and throws
        /// OverflowException outside the int range.
        /// </summary>
        public int IntValue => Convert.ToInt32(_value);
        public double DoubleValue => (double)_value;
        public bool BoolValue => (bool)_value;
        public DateTime DateTimeValue => (DateTime)_value;

        public PropertyValue(string s)
            : this(PropertyValueType.STRING, s)
        {
        }
        public PropertyValue(double d)
            : this(PropertyValueType.FLOAT, d)
        {
        }
        /// <summary>
        /// Widened to long because every INTEGER path unboxes with (long), which fails on a boxed
        /// int.
        /// </summary>
        public PropertyValue(int i)
            : this(PropertyValueType.INTEGER, (long)i)
        {
        }
        public PropertyValue(long i)
            : this(PropertyValueType.INTEGER, i)
        {
        }
        public PropertyValue(bool b)
            : this(PropertyValueType.BOOLEAN, b)
        {
        }
        /// <summary>
        /// Stored in UTC: a value of Kind Local or Unspecified is shifted from local time, and a
        /// Utc value is kept as is.
        /// </summary>
        public PropertyValue(DateTime ts)
            : this(PropertyValueType.TIMESTAMP, ts.ToUniversalTime())
        {
        }
        /// <summary>
        /// The sequence is copied into a new array, so later changes to the source do not reach the
        /// stored value; a null sequence gives a null value.
        /// </summary>
        public PropertyValue(IEnumerable<string> s)
            : this(PropertyValueType.STRING_REPEATED, s?.ToArray())
        {
        }
        public PropertyValue(IEnumerable<double> d)
            : this(PropertyValueType.FLOAT_REPEATED, d?.ToArray())
        {
        }
        /// <summary>
        /// Each int is widened to long for the same reason as in the single int constructor.
        /// </summary>
        public PropertyValue(IEnumerable<int> i)
            : this(PropertyValueType.INTEGER_REPEATED, i?.Select(x => (long)x).ToArray())
        {
        }
        public PropertyValue(IEnumerable<long> i)
            : this(PropertyValueType.INTEGER_REPEATED, i?.ToArray())
        {
        }
        public PropertyValue(IEnumerable<bool> b)
            : this(PropertyValueType.BOOLEAN_REPEATED, b?.ToArray())
        {
        }
        public PropertyValue(IEnumerable<DateTime> ts)
            : this(PropertyValueType.TIMESTAMP_REPEATED, ts?.Select(x => x.ToUniversalTime()).ToArray())
        {
        }

        /// <summary>
        /// These conversions let callers pass plain values where a PropertyValue is expected; each
        /// routes to a constructor above, so the same widening, UTC shift and copying apply.
        /// </summary>
        public static implicit operator PropertyValue(int v) { return new PropertyValue((long)v); }
        public static implicit operator PropertyValue(long v) { return new PropertyValue((long)v); }
        public static implicit operator PropertyValue(double v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(string v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(bool v) { return new PropertyValue(v); }
        /// <summary>
        /// Guid and Sooid values are stored as STRING using their ToString text.
        /// </summary>
        public static implicit operator PropertyValue(Guid v) { return new PropertyValue(v.ToString()); }
        public static implicit operator PropertyValue(Sooid v) { return new PropertyValue(v.ToString()); }
        /// <summary>
        /// A null nullable becomes a STRING value holding null, so IsNull is true and ToString
        /// returns "".
        /// </summary>
        public static implicit operator PropertyValue(Guid? v) { return new PropertyValue(v?.ToString()); }
        public static implicit operator PropertyValue(Sooid? v) { return new PropertyValue(v?.ToString()); }
        public static implicit operator PropertyValue(DateTime dt) { return new PropertyValue(dt); }
        /// <summary>
        /// Int lists and arrays are widened to long and land in INTEGER_REPEATED.
        /// </summary>
        public static implicit operator PropertyValue(List<int> v) { return new PropertyValue(v?.Select(x => (long)x)); }
        public static implicit operator PropertyValue(List<long> v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(List<double> v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(List<string> v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(List<bool> v) { return new PropertyValue(v); }
        /// <summary>
        /// Lists and arrays of Guid or Sooid become STRING_REPEATED holding each element's ToString
        /// text.
        /// </summary>
        public static implicit operator PropertyValue(List<Guid> v) { return new PropertyValue(v?.Select(x => x.ToString())); }
        public static implicit operator PropertyValue(List<Sooid> v) { return new PropertyValue(v?.Select(x => x.ToString())); }
        public static implicit operator PropertyValue(List<DateTime> dts) { return new PropertyValue(dts); }
        public static implicit operator PropertyValue(int[] v) { return new PropertyValue(v?.Select(x => (long)x)); }
        public static implicit operator PropertyValue(long[] v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(double[] v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(string[] v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(bool[] v) { return new PropertyValue(v); }
        public static implicit operator PropertyValue(Guid[] v) { return new PropertyValue(v?.Select(x => x.ToString())); }
        public static implicit operator PropertyValue(Sooid[] v) { return new PropertyValue(v?.Select(x => x.ToString())); }
        public static implicit operator PropertyValue(DateTime[] dts) { return new PropertyValue(dts); }
    }
}
