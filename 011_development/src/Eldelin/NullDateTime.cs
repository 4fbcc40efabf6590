using System;

namespace Eldelin {
/// <summary>
/// Date parts use 0 for missing. Hour, minute and second use 99, because 0 is a real value for
/// them.
/// </summary>
public class NullDateTime {
        private UInt16 _year;
        private byte _month;
        private byte _day;
        private byte _hour;
        private byte _minute;
        private byte _second;

        /// <summary>
        /// Non-leap month lengths, indexed by month - 1. DaysIn supplies February 29.
        /// </summary>
        static internal int[] daysinthemonth = { 31 , 28 , 31 , 30 , 31 , 30 , 31 , 31 , 30 , 31 , 30 , 31 };

        public NullDateTime() {
            _year = 0;
            _day = _month = 0;
            _second = _hour = _minute = 99;
        }

        /// <summary>
        /// Fields are stored as given, with no checks or cascades. Pass 0 for a missing date part
        /// and 99 for a missing time part.
        /// </summary>
        public NullDateTime(int year, int month, int day, int hour, int minute, int second) {
            _year = (ushort)year;
            _month = (byte)month;
            _day = (byte)day;
            _hour = (byte)hour;
            _minute = (byte)minute;
            _second = (byte)second;
        }

        public NullDateTime(System.DateTime d) {
            // Every value from a DateTime is present, so none of the setter cascades fire.
            Day = d.Day;
            Month = d.Month;
            Year = d.Year;
            Hour = d.Hour;
            Minute = d.Minute;
            Second = d.Second;
        }

        public NullDateTime Copy() {
            // The initializer writes the fields directly, so the setter cascades do not run.
            return new NullDateTime { _year = _year, _month = _month, _day = _day, _hour = _hour, _minute = _minute, _second = _second };
        }

        internal static int DaysIn(int yyyy, int mm) {
            // Gregorian rule: 2000 is a leap year and 1900 is not. mm must be 1 to 12, or the
            // table index fails.
            if (mm == 2 && ((yyyy % 4 == 0 && yyyy % 100 != 0) || yyyy % 400 == 0)) {
                return 29;
            }
            return daysinthemonth[mm-1];
        }

        // To increment year alone, call Shift(x,0,0,0,0,0).

        public void // NOTE: incmonth and incday are unboundedly positive or negative
        Shift(int incyear,
              int incmonth,
              int incday,
              int inchour,
              int incminute,
              int incsecond) {
            int yyyy = _year;
            int mm = _month;
            int dd = _day;
            int hh = _hour;
            int nn = _minute;
            int ss = _second;

            // Set the m/d combo if not.

            bool monthforce = incmonth != 0 || mm != 0;

            // A day needs a month to count within, so a month-less date that has or gains a day
            // starts from January.
            if (incday != 0 || dd != 0) {
                if (!monthforce) {
                    mm = 1;
                    monthforce = true;
                }
            }

            // Missing time parts stay at 99 and are never shifted.
            if (hh != 99) {
                hh += inchour;
            }

            if (nn != 99) {
                nn += incminute;
            }

            if (ss != 99) {
                ss += incsecond;
            }

            // Denormalize

            int incyears  = incyear;
            int incmonths = incmonth;
            int incdays   = incday;

            // Each loop moves one unit at a time, carrying seconds into minutes, minutes into
            // hours and hours into the day increment. 2023/12/31 23:59:59 plus one second carries
            // all the way to 2024/01/01 00:00:00.
            for(; ss!=99 && ss>=60; nn++,ss-=60);
            for(; ss!=99 && ss<0;  nn--,ss+=60);
            for(; nn!=99 && nn>=60; hh++,nn-=60);
            for(; nn!=99 && nn<0;  hh--,nn+=60);
            for(; hh!=99 && hh>=24; incdays++,hh-=24);
            for(; hh!=99 && hh<0;  incdays--,hh+=24);

            yyyy += incyears;

            if (monthforce && incmonths != 0) {
                // Months carry into the year: month 11 plus 3 becomes month 2 of the next year.
                mm += incmonths;

                while (mm > 12) {
                    mm -= 12;
                    yyyy++;
                }

                while (mm < 1) {
                    mm += 12;
                    yyyy--;
                }
            }

            if (incdays != 0) {
                dd += incdays;

                // Borrowing adds the previous month's length, so March 1 minus one day lands on
                // February 28 or 29.
                while (dd < 1) {
                    if (mm == 1) {
                        mm = 12;
                        yyyy--;
                    } else {
                        mm--;
                    }

                    dd += DaysIn(yyyy, mm);
               }

               // Month lengths differ, so DaysIn is asked again after each carry.
               while (dd > DaysIn(yyyy, mm)) {
                   dd -= DaysIn(yyyy, mm);

                   if (mm == 12) {
                       mm = 1;
                       yyyy++;
                   } else {
                       mm++;
                   }
               }
            }

            _second = (byte)ss;
            _minute = (byte)nn;
            _hour = (byte)hh;
            _day = (byte)dd;
            _month = (byte)mm;
            _year = (ushort)yyyy;
        }

        public bool IsEmpty {
            get {
                // True only for the state the default constructor sets.
                return _year + _month + _day == 0 &&
                _hour == 99 && _minute == 99 && _second == 99;
            }
        }

        public bool AnyEmpty {
            get {
                return _year == 0 ||
                        _month == 0 ||
                        _day == 0 ||
                        _hour == 99 ||
                        _minute == 99 ||
                        _second == 99;
            }
        }

        // true if this NullDateTime is a valid DateTime.

        public bool IsValid {
            get {
                try {
                    ToDateTime();
                    return true;
                } catch {
                    return false;
                }
            }
        }

        public int Year {
            get {
                return _year;
            }

            set {
                _year = (UInt16)value;
                // Clearing a part clears every finer one in turn: year, month, day, hour, minute
                // and second.
                if (_year == 0) {
                    Month = 0;
                }
            }
        }

        public int Month {
            get {
                return _month;
            }

            set {
                _month = (byte)value;
                if (_month == 0) {
                    Day = 0;
                }
            }
        }

        public int Day {
            get {
                return _day;
            }

            set {
                _day = (byte)value;
                if (_day == 0) {
                    Hour = null;
                }
            }
        }

        public int? Hour {
            get {
                return _hour == 99 ? null : (int?)_hour;
            }

            set {
                // 99 is the missing marker, so setting 99 reads back as null and also clears the
                // minute.
                _hour = value == null ? (byte)99 : (byte)value;
                if (Hour == null) {
                    Minute = null;
                }
            }
        }

        public int? Minute {
            get {
                return _minute == 99 ? null : (int?)_minute;
            }

            set {
                _minute = value == null ? (byte)99 : (byte)value;
                if (Minute == null) {
                    Second = null;
                }
            }
        }

        public int? Second {
            get {
                return _second == 99 ? null : (int?)_second;
            }

            set {
                _second = value == null ? (byte)99 : (byte)value;
            }
        }

        // call this if you need a date-like thing with DateTime-like
        // API but need to represent dates that cannot be represented
        // by DateTimes.  This thing will represent any value where
        // least-significant components are null, which is valid for
        // addressing databases but not for DateTimes.

        public NullDate ToNullDate() {
            // Time parts are dropped.
            return new NullDate { Year = Year, Month = Month, Day = Day };
        }

        // Eldelin separates its NullDateTime ordering components
        // with slashes. This gives dates the flavor of a set of
        // nested folders, which is nice when you are mentally
        // navigating among dates. Sorting them as strings and
        // comparing ranges also works as you you'd expect.
        //
        // The downside so this scheme is that you can never use
        // the nice side-by-side string comparison.  You have to
        // staindardize on one display form and use the appropriate
        // form.
        //
        // Since all the support tools need these to be sortable and
        // math is so easy, we still do recommend this for all storage

        public string ToSlashString() {
            // Missing time parts print as 99 and missing date parts as 00, so a date-only value
            // shows "2008/11/15 99:99:99".
            return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}:{5:00}", _year, _month, _day, _hour, _minute, _second);
        }

        // Sometimes you don't want the three zeroes at the end.
        public string ToSlashStringNoSeconds() {
            return string.Format("{0:0000}/{1:00}/{2:00} {3:00}:{4:00}", _year, _month, _day, _hour, _minute);
        }

        // comparison stuff
        public int CompareTo(NullDateTime t) {
            return Eldelin.NullDateTime.Compare(this, t);
        }

        /// <summary>
        /// Null sorts before any value, and years compare as numbers. Once either side lacks a
        /// month, day, hour, minute or second, the two compare equal at that point, so 2008/11 with
        /// no day compares 0 against 2008/11/15. A result of 0 therefore does not imply Equals.
        /// </summary>
        public static int Compare(NullDateTime t1, NullDateTime t2) {
            // The casts select this class's operator ==, which uses ReferenceEquals and does not
            // call back into Compare.
            if (t1 == (NullDateTime)null && t2 == (NullDateTime)null) {
                return 0;
            }

            if (t1 == (NullDateTime)null && t2 != (NullDateTime)null) {
                return -1;
            }

            if (t1 != (NullDateTime)null && t2 == (NullDateTime)null) {
                return 1;
            }

            if (t1._year > t2._year) {
                return 1;
            }

            if (t1._year < t2._year) {
                return -1;
            }

            if (t1._month == 0 && t2._month == 0) {
                return 0;
            }

            if (t1._month == 0 && t2._month != 0) {
                return 0;
            }

            if (t1._month != 0 && t2._month == 0) {
                return 0;
            }

            if (t1._month > t2._month) {
                return 1;
            }

            if (t1._month < t2._month) {
                return -1;
            }

            if (t1._day == 0 && t2._day == 0) {
                return 0;
            }

            if (t1._day == 0 && t2._day != 0) {
                return 0;
            }

            if (t1._day != 0 && t2._day == 0) {
                return 0;
            }

            if (t1._day > t2._day) {
                return 1;
            }

            if (t1._day < t2._day) {
                return -1;
            }

            if (t1._hour == 99 && t2._hour == 99) {
                return 0;
            }

            if (t1._hour == 99 && t2._hour != 99) {
                return 0;
            }

            if (t1._hour != 99 && t2._hour == 99) {
                return 0;
            }

            if (t1._hour > t2._hour) {
                return 1;
            }

            if (t1._hour < t2._hour) {
                return -1;
            }

            if (t1._minute == 99 && t2._minute == 99) {
                return 0;
            }

            if (t1._minute == 99 && t2._minute != 99) {
                return 0;
            }

            if (t1._minute != 99 && t2._minute == 99) {
                return 0;
            }

            if (t1._minute > t2._minute) {
                return 1;
            }

            if (t1._minute < t2._minute) {
                return -1;
            }

            if (t1._second == 99 && t2._second == 99) {
                return 0;
            }

            if (t1._second == 99 && t2._second != 99) {
                return 0;
            }

            if (t1._second != 99 && t2._second == 99) {
                return 0;
            }

            if (t1._second > t2._second) {
                return 1;
            }

            if (t1._second < t2._second) {
                return -1;
            }

            return 0;
        }

        public override string ToString() {
            // Fourteen digits in yyyyMMddHHmmss order, with 00 and 99 for missing parts. Parse
            // reads both markers back, so this round-trips for years up to 9999.
            return string.Format("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", _year, _month, _day, _hour, _minute, _second);
        }

        static public NullDateTime Now {
            get {
                return new NullDateTime(System.DateTime.Now);
            }
        }

        public System.DateTime ToDateTime() {
            return ToDateTime(true);
        }

        // you have to specify whether you are want the time to be at the
        // start of the day, or the end of the day.  e.g a date with just
        // the year fields set in it would represent some time in that
        // year.  But you need to know which time that is

        public System.DateTime ToDateTime(bool start) {
            // will turn dates with awol start or end points into real ones

            int yyyy = _year;
            int mm = _month;
            int dd = _day;
            int hh = _hour;
            int nn = _minute;
            int ss = _second;

            // We can't represent these via DateTime so we
            // just trim them off.

            if (ss == 99) {
                // Missing parts are filled from the smallest up. With start they become 00:00:00,
                // January and the 1st; otherwise 23:59:59, December and the month's last day. Each
                // level is entered only when the finer part is missing too, so a gap before a
                // present part throws. Year 2008 alone with start false gives 2008-12-31 23:59:59.
                ss = start ? (byte)0 : (byte)59;

                if (nn == 99) {
                    nn = start ? (byte)0 : (byte)59;

                    if (hh == 99) {
                        hh = start ? (byte)0 : (byte)23;

                        if (dd == 0) {
                            if (mm == 0) {
                                mm = start ? (byte)1 : (byte)12;

                                if (yyyy == 0) {
                                    throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
                                }
                            } else if (yyyy == 0) {
                                throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
                            }

                            // DaysIn below indexes the month table, so a month above 12 is
                            // rejected first.
                            if (mm > NullDateTime.daysinthemonth.Length) {
                                throw new Exception(string.Format("can't convert NullDate of {0}/{1}/{2} to DateTime", yyyy, mm, dd));
                            }

                            dd = start ? (byte)1 : (byte)NullDateTime.DaysIn(yyyy, mm);
                        } else if (yyyy == 0 || mm == 0) {
                            throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
                        }
                    } else if (yyyy == 0 || mm == 0 || dd == 0) {
                        throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
                    }
                } else if (yyyy == 0 || mm == 0 || dd == 0 || hh == 99) {
                    throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
                }
            } else if (yyyy == 0 || mm == 0 || dd == 0 || hh == 99 || nn == 99) {
                throw new Exception(string.Format("can't convert NullDateTime of {0}/{1}/{2} {3}:{4}:{5} to DateTime", yyyy, mm, dd, hh, nn, ss));
            }

            // This also throws for any part outside DateTime's range, such as day 31 in April or
            // hour 24.
            return new DateTime(yyyy, mm, dd, hh, nn, ss);
        }

        // EXIF dates sometimes are full of spaces, or partially null, so we have protection code when
        // parsing the dates

        public static bool IsGoodEXIFString(string s) {
            try {
                // Spaces or zero fields in the EXIF text make this fail.
                DateTime.ParseExact(s, @"yyyy:MM:dd HH:mm:ss", null);
                return true;
            } catch {
                return false;
            }
        }

        public static NullDateTime FromEXIFString(string s) {
            try {
                // Text that does not parse gives an empty value instead of throwing.
                return new NullDateTime(DateTime.ParseExact(s, @"yyyy:MM:dd HH:mm:ss", null));
            } catch {
                return new NullDateTime();
            }
        }

        // used by the parser. formats can be either
        // ddd MMM dd HH:mm:s yyyy
        // or
        // yyyymmddhhmmss

        public static NullDateTime Parse(string s) {
            return NullDateTime.Parse(s, null);
        }

        public static NullDateTime Parse(string s, IFormatProvider culture) {
            // DateTime formats end up with a consistent 14 digit representation.
            if (s.Length == 14) {
                string part;
                NullDateTime t = new NullDateTime();

                if (s == "zzzzzzzzzzzzzz") {
                    return t;
                } else {
                    part    = s.Substring(12,2);
                    t._second = part == "zz" ? (byte)99 : (byte)Convert.ToInt32(part, culture);
                    part    = s.Substring(10,2);
                    t._minute = part == "zz" ? (byte)99 : (byte)Convert.ToInt32(part, culture);
                    part    = s.Substring(8,2);
                    t._hour  = part == "zz" ? (byte)99 : (byte)Convert.ToInt32(part, culture);
                    part    = s.Substring(6,2);
                    t._day   = part == "zz" ? (byte)0 : (byte)Convert.ToInt32(part, culture);
                    part    = s.Substring(4,2);
                    t._month = part == "zz" ? (byte)0 : (byte)Convert.ToInt32(part, culture);
                    part    = s.Substring(0,4);
                    t._year  = part == "zzzz" ? (ushort)0 : (ushort)Convert.ToInt32(s.Substring(0,4), culture);
                }

                return t;
            } else {
                try {
                    // Any other length is tried in the "Sat Nov 15 15:25:57 2008" form, and
                    // failure gives an empty value.
                    return new NullDateTime(DateTime.ParseExact(s, @"ddd MMM dd HH:mm:ss yyyy", culture));
                } catch {
                    return new NullDateTime();
                }
            }
        }

        // boilerplate code to make the class actually behave like a value type

        public static bool operator >  (NullDateTime x, NullDateTime y) {
            // The call goes through x, so x must not be null. A null y sorts first via Compare.
            return x.CompareTo(y) > 0;
        }

        public static bool operator < (NullDateTime x, NullDateTime y) {
            return x.CompareTo(y) < 0;
        }

        public static bool operator >= (NullDateTime x, NullDateTime y) {
            return x.CompareTo(y) >= 0;
        }

        public static bool operator <= (NullDateTime x, NullDateTime y) {
            return x.CompareTo(y) <= 0;
        }

        public static bool operator != (NullDateTime a, NullDateTime b) {
            return !( a == b );
        }

        public static bool operator == (NullDateTime a, NullDateTime b) {
            // If both are null, or both are same instance, return true.
            if ( ReferenceEquals( a, null ) && ReferenceEquals( b, null ) )
                return true;

            // If one is null, but not both, return false.
            if ( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) )
                return false;

            // Return true if the fields match:
            return a.Equals( b );
        }

        /// <summary>
        /// Fields must match exactly, so values of different precision are never equal even when
        /// Compare returns 0.
        /// </summary>
        public override bool Equals( object o ) {
            NullDateTime t2 = o as NullDateTime;

            // If parameter is null, return false.
            if ( ReferenceEquals( t2, null ) )
                return false;

            // Return true if the fields match:
            if ( t2._year != _year )
                return false;

            if ( t2._month != _month )
                return false;

            if ( t2._day != _day )
                return false;

            if ( t2._hour != _hour )
                return false;

            if ( t2._minute != _minute )
                return false;

            if ( t2._second != _second )
                return false;

            return true;
        }

        public override int GetHashCode() {
            // The long literal makes the whole sum a long, so it cannot overflow int. The weights
            // overlap, so different values can share a hash, and Equals still tells them apart.
            return ( ( _year * 10000 ) +
                    ( _month * 100 ) +
                    _day +
                    ( _hour * 1000000 ) +
                    ( _minute * 100000000 ) +
                    ( _second * 10000000000 ) ).GetHashCode();
        }
    }
}
