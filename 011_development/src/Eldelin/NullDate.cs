using System;

namespace Eldelin {
    /// <summary>
    /// NullDate is a DateTime wrapper that can sensibly accept N/A data and parts of dates.
    /// This is the class that all dates are represented by in the system.
    /// Partial dates are represented by a reduced precision - a date with only the year represents a year (Jan 1 of that year to Dec 31),
    /// whereas a date with only the month represents a month (the first of the month to the last day of the month)
    /// </summary>
    /// <remarks>
    /// ToBinary packs the date into 32 bits.
    /// </remarks>
    public class NullDate : IComparable<NullDate> {
        //store a binary representation of the date in the user interpretable format
        private ushort  _year;    // 0-65535
        private byte    _month;   // 0 - 12
        private byte    _day;     // 0 - 31

        /// <summary>
        /// Packs the year into bits 16-31, the month into 8-15 and the day into 0-7, so 1933-10-30
        /// gives 0x078D0A1E. Years from 32768 up set the sign bit and make the result negative.
        /// </summary>
        public int ToBinary() {
            return ( _year << 16 ) | ( _month << 8 ) | _day;
        }

        public static NullDate FromBinary( int i ) {
            NullDate nd = new NullDate();
            // The cast to uint keeps the shifts logical, so a negative value from ToBinary still
            // gives back its year.
            uint v = ( uint )i;
            nd._year = ( ushort )( ( v >> 16 ) & 0xFFFF );
            nd._month = ( byte )( ( v >> 8 ) & 0xFF );
            nd._day = ( byte )( v & 0xFF );
            return nd;
        }

        /// <summary>
        /// The 64-bit form keeps null apart from an empty date. Null becomes 0, and every non-null
        /// date carries bit 63, so even 0/0/0 encodes as 0x8000000000000000.
        /// </summary>
        public static ulong ToBinary( NullDate d ) {
            if ( d == null ) {
                // return 0 and let FromBinary handle it
                return 0;
            }
            return NonEmptyMask | ( ( (ulong)d._year << 16 ) & YearMask ) | ( ( (ulong)d._month << 8 ) & MonthMask ) | ( d._day & DayMask );
        }

        private const ulong NonEmptyMask = (ulong)1 << 63;
        private const ulong YearMask = 0xFFFFul << 16;
        private const ulong MonthMask = 0xFFul << 8;
        private const ulong DayMask = 0xFFul;

        /// <summary>
        /// Only 0 means null. The masks drop bit 63 when decoding.
        /// </summary>
        public static NullDate FromBinary( ulong bin ) {
            if ( bin == 0 ) {
                return null;
            }
            return new NullDate() {
                _day = ( byte )(bin & DayMask ),
                _month = ( byte )( ( bin & MonthMask ) >> 8 ),
                _year = ( ushort )( ( bin & YearMask ) >> 16 ),
            };
        }


        /// <summary>
        /// NullDate Constructor, use argument values
        /// </summary>
        /// <param name="year">the year, and so on</param>
        /// <param name="month"></param>
        /// <param name="day"></param>
        public NullDate( int year, int month, int day ) {
            // Values are cast, not range-checked, and the property setters' cascades do not run
            // here. IsValid is where a bad combination shows up.
            _year = ( ushort )year;
            _month = ( byte )month;
            _day = ( byte )day;
        }

        /// <summary>
        /// NullDate Constructor, instantiate to empty
        /// </summary>
        public NullDate() {
            _year = 0;
            Year = Day = Month = 0;
        }

        /// <summary>
        /// NullDate Constructor, instantiate from DateTime
        /// </summary>
        /// <param name="d">the system DateTime to base our date off of</param>
        public NullDate( DateTime d ) {
            Day = d.Day;
            Month = d.Month;
            Year = d.Year;
        }


        /// <summary>
        /// Is the date completely empty?
        /// </summary>
        /// <remarks>
        /// Empty meaning: not even a year
        /// </remarks>
        public bool IsEmpty {
            get {
                // The fields are unsigned, so the sum is zero only when all three are zero.
                return ( ( _year + _month + _day ) == 0 );
            }
        }

        /// <summary>
        /// True for any partial date, such as a year-only one.
        /// </summary>
        public bool AnyEmpty {
            get {
                return ( _year == 0 ) || ( _month == 0 ) || ( _day == 0 );
            }
        }

        public bool IsValid {
            get {
                // As the actual internal representation of the date is unconstrained, need to convert to 
                // DateTime to decide if we have a valid date or not.
                try {
                    // This is also false when every part is present but they do not form a
                    // calendar date, such as 4/31, because the DateTime constructor rejects it.
                    ToDateTime();
                } catch {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Get / Set the date's year
        /// </summary>
        public int Year {
            get {
                return ( int )_year;
            }
            set {
                _year = ( ushort )value;  // 0000 <= year <= 65535
                // Clearing the year clears the month, and through Month's setter the day, so no
                // finer part outlives a coarser one. Setting a non-zero year restores nothing.
                if( _year == 0 ) {
                    Month = 0;
                }
            }
        }



        /// <summary>
        /// Get / Set the date's month
        /// </summary>
        public int Month {
            get {
                return ( int )_month;
            }
            set {
                _month = ( byte )value;  // 01 <= month <= 12
                if( _month == 0 ) {
                    Day = 0; //no day without a month
                }
            }
        }


        /// <summary>
        /// Get / Set the date's day
        /// </summary>
        public int Day {
            get {
                return ( int )_day;
            }
            set {
                _day = ( byte )value; // 01 <= day <= daysinthemonth[ month - 1 ]
            }
        }

        /// <summary>
        /// Convert date to "10/20/1939" format
        /// </summary>
        /// <returns></returns>
        public string ToSlashString() {
            // Missing parts print as 00, so a year-only date gives "00/00/1933".
            return string.Format( "{0:00}/{1:00}/{2:0000}", _month, _day, _year );
        }

        public string ToYYYYMMDDString() {
            // Missing parts print as 00, which Parse reads back as 0, so this round-trips through
            // Parse for years up to 9999.
            return string.Format( "{0:0000}{1:00}{2:00}", _year, _month, _day );
        }

        public int CompareTo( NullDate t ) {
            return Compare( this, t );
        }

        public static int Compare( NullDate t1, NullDate t2 ) {
            if ( t1 == null && t2 == null ) {
                return 0;
            } else if ( t1 == null && t2 != null ) {
                return -1;
            } else if ( t1 != null && t2 == null ) {
                return 1;
            }

            // A missing month or day is 0, so it sorts before any real one in the same year or
            // month: 1933 alone comes before 1933-01-05. This matches Equals, so a result of 0
            // means every field matches.
            if ( t1._year > t2._year ) {
                return 1;
            } else if ( t1._year < t2._year ) {
                return -1;
            }

            //same year, check month
            if ( t1._month > t2._month ) {
                return 1;
            } else if ( t1._month < t2._month ) {
                return -1;
            }

            //same month, check day
            if ( t1._day > t2._day ) {
                return 1;
            } else if ( t1._day < t2._day ) {
                return -1;
            } else {
                return 0;
            }
        }

        public void Shift( int incyear, int incmonth, int incday ) {

            //incrementing code
            int nyear = _year;
            int nmonth = _month;
            int nday = _day;

            // A day needs a month to count within. When the date has or gains a day but has no
            // month, the month becomes January before any arithmetic. A year-only date shifted by
            // years alone keeps month 0.
            bool applyMonth = ( incmonth != 0 || nmonth != 0 );
            if( ( incday != 0 || nday != 0 ) && !applyMonth ) {
                //need to give january 0th an actual day
                nmonth = 1;
                applyMonth = true;
            }

            int iyear = incyear;
            int imonth = incmonth;
            int iday = incday;


            nyear += iyear;
            if( applyMonth && imonth != 0 ) {
                // Months carry into the year: November plus 3 gives 14, which becomes February of
                // the next year.
                nmonth += imonth;

                while( nmonth > 12 ) {
                    nmonth -= 12;
                    ++nyear;
                }
                while( nmonth < 1 ) {
                    nmonth += 12;
                    --nyear;
                }
            }

            if( iday != 0 ) {
                nday += iday;
                // Borrowing steps back one month at a time and adds that month's length. March 1
                // minus one day gives day 0, then February with 28 or 29 days added.
                while( nday < 1 ) {
                    if( nmonth == 1 ) {
                        nmonth = 12;
                        --nyear;
                    } else {
                        --nmonth;
                    }
                    nday += NullDateTime.DaysIn( nyear, nmonth );
                }

                // Carrying forward works the same way, and the month length is read again on each
                // pass because lengths differ.
                while( nday > NullDateTime.DaysIn( nyear, nmonth ) ) {
                    nday -= NullDateTime.DaysIn( nyear, nmonth );
                    if( nmonth == 12 ) {
                        nmonth = 1;
                        ++nyear;
                    } else {
                        ++nmonth;
                    }
                }
            }

            _day = ( byte )nday;
            _month = ( byte )nmonth;
            _year = ( ushort )nyear;
        }


        public override string ToString() {
            return string.Format( "{0:0000}{1:00}{2:00}", _year, _month, _day );

        }

        /// <summary>
        /// Convert date to something of the form "Month Day, Year" (month and day get truncated as needed)
        /// if el date es no completo it will construct the string la best way it can
        /// </summary>
        /// <returns></returns>
        public string ToWordString() {
            // This is checked first so the ToDateTime call below cannot throw. ToDateTime fills a
            // missing month or day with 1, so t is only read for the parts this date has.
            if( !IsValid ) {
                return string.Empty;
            }

            string year, month, day;
            DateTime t = this.ToDateTime();
            year = t.ToString( "yyyy" );

            if( _month != 0 ) {
                month = "";
                try {
                    // Month names come from the current culture. Results look like "October 30,
                    // 1933", "October 1933" or "1933".
                    month = t.ToString( "MMMM" );

                    if( _day != 0 ) {
                        day = "";
                        try {
                            day = t.ToString( "dd" );
                            return month + " " + day + ", " + year;
                        } catch {
                            return month + " " + year;
                        }
                    } else { //no day
                        return month + " " + year;
                    }
                } catch {
                    return year;
                }

            } else {
                return year;
            }
        }

        /// <summary>
        /// Convert date to something of the form "Day Month Year" (month and day get truncated as needed)
        /// if el date es no completo it will construct the string la best way it can
        /// abbreviates the month
        /// </summary>
        /// <returns></returns>
        public string ToWordShortMonthString() {
            if( !IsValid ) {
                return string.Empty;
            }

            string year, month, day;
            DateTime t = this.ToDateTime();
            year = t.ToString( "yyyy" );

            if( _month != 0 ) {
                month = "";
                try {
                    month = t.ToString( "MMM" );

                    if( _day != 0 ) {
                        day = "";
                        try {
                            // "%d" gives the day without a leading zero, whereas a lone "d" would
                            // be read as the short date pattern. Results look like "5 Oct 1933".
                            day = t.ToString( "%d" );
                            return day + " " + month + " " + year;
                        } catch {
                            return month + " " + year;
                        }
                    } else { //no day
                        return month + " " + year;
                    }
                } catch {
                    return year;
                }

            } else {
                return year;
            }
        }

        public NullDate AddDays( int days ) {
            // This goes through ToDateTime(true), so a partial date starts from its first day and
            // the result is always complete. It throws when the date cannot be converted.
            return new NullDate( this.ToDateTime().AddDays( days ) );
        }

        public int DaysAgo() {
            // Counts whole days from the date's midnight to the current local time, so today gives
            // 0 and yesterday gives 1.
            return ( int )Math.Floor( ( DateTime.Now - this.ToDateTime() ).TotalDays );
        }

        public static NullDate Now {
            get {
                return new NullDate( DateTime.Now );
            }
        }

        public DateTime ToDateTime() {
            return ToDateTime( true );
        }

        /// <summary>
        /// start picks the first day of the range a partial date covers, otherwise the last.
        /// Year-only 2020 gives Jan 1 or Dec 31, and February 2024 gives the 1st or the 29th. Only
        /// trailing parts may be missing, so a day without a month or year throws.
        /// </summary>
        public DateTime ToDateTime( bool start ) {
            ushort year = _year;
            byte month = _month;
            byte day = _day;

            if( day == 0 ) {
                if( month == 0 ) {
                    month = start ? ( byte )1 : ( byte )12;
                    if( year == 0 ) {
                        //not only do we not have a month, we don't have a year
                        throw new Exception( string.Format( "can't convert NullDate of {0}/{1}/{2} to DateTime", year, month, day ) );
                    }
                } else if( year == 0 ) {
                    //we have a month without a year
                    throw new Exception( string.Format( "can't convert NullDate of {0}/{1}/{2} to DateTime", year, month, day ) );
                }

                //we have either a month or a month and a day
                if( month > NullDateTime.daysinthemonth.Length ) {
                    //uh oh
                    throw new Exception( string.Format( "can't convert NullDate of {0}/{1}/{2} to DateTime", year, month, day ) );
                }
                // DaysIn indexes its table with month - 1, which is why the month was checked
                // against 12 above.
                day = start ? ( byte )1 : ( byte )NullDateTime.DaysIn( year, month );
            } else {
                if( month == 0 || year == 0 ) {
                    throw new Exception( string.Format( "can't convert NullDate of {0}/{1}/{2} to DateTime", year, month, day ) );
                }
            }

            // This also throws for a day past the month's end or a year above 9999.
            return new DateTime( year, month, day );

        }

        /// <summary>
        /// return date from string formatted yyyy:mm:dd
        /// for use with images that return these strings from meta data
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static NullDate FromEXIFString( string s ) {
            // Throws FormatException on text that does not match, and drops the time of day.
            return new NullDate( DateTime.ParseExact( s, "yyyy:MM:dd HH:mm:ss", null ) );
        }

        /// <summary>
        /// Create a Nulldate from a YYYYMMDD string, using zz for missing components
        /// </summary>
        /// <param name="s">string to convert into a nulldate</param>
        /// <returns>NullDate with fields set correctly</returns>
        /// <example>
        /// String "19331030" yields NullDate with Day: 30, Month: 10, Year: 1933
        /// String "1933zzzz" yields NullDate with Day: 0, Month: 0, Year: 1933
        /// </example>
        public static NullDate Parse( string s ) {
            return Parse( s, null );
        }

        public static NullDate Parse( string s, IFormatProvider culture ) {

            // Eight characters means YYYYMMDD, with "zz" for a missing month or day. The year has
            // no "zz" form except in the all-z string, and any other non-digit text throws. s must
            // not be null.
            if( s.Length == 8 ) {
                string b;
                NullDate ret = new NullDate();
                if( s == "zzzzzzzz" ) {
                    //empty
                    return ret;
                }

                b = s.Substring( 6, 2 );
                ret._day = ( b == "zz" ) ? ( byte )0 : ( byte )Convert.ToInt32( b, culture );
                b = s.Substring( 4, 2 );
                ret._month = ( b == "zz" ) ? ( byte )0 : ( byte )Convert.ToInt32( b, culture );
                ret._year = ( ushort )Convert.ToInt32( s.Substring( 0, 4 ), culture );

                return ret;
            }

            //Sat Nov 15 15:25:57 2008
            try {
                // Any other length is tried in the "Sat Nov 15 15:25:57 2008" form. Text that
                // fails becomes an empty date instead of throwing.
                return new NullDate( DateTime.ParseExact( s, "ddd MMM dd HH:mm:ss yyyy", culture ) );
            } catch {
                //don't have this date in the old format
                return new NullDate();
            }
        }

        #region Operator Overloading

        public static bool operator >( NullDate x, NullDate y ) {
            return ( Compare( x, y ) > 0 );
        }

        public static bool operator <( NullDate x, NullDate y ) {
            return ( Compare( x, y ) < 0 );
        }

        public static bool operator >=( NullDate x, NullDate y ) {
            return ( Compare( x, y ) >= 0 );
        }

        public static bool operator <=( NullDate x, NullDate y ) {
            return ( Compare( x, y ) <= 0 );
        }

        public static bool operator !=( NullDate a, NullDate b ) {
            return !( a == b );
        }

        public static bool operator ==( NullDate a, NullDate b ) {
            // The casts to object keep these null checks from calling this operator again.
            if( ( object )a == null && ( object )b == null ) {
                return true;
            }
            if( ( object )a == null || ( object )b == null ) {
                return false;
            }
            return a.Equals( b );
        }

        override public bool Equals( Object o ) {
            NullDate d = o as NullDate;

            if( d == null ) {
                return false;
            } else {
                if( d._year != _year ) {
                    return false;
                }

                if( d._month != _month ) {
                    return false;
                }

                if( d._day != _day ) {
                    return false;
                }

                return true;
            }
        }

        #endregion

        public override int GetHashCode() {
            // The weights put 1933-10-30 at 19331030, and equal dates always hash alike.
            return ( _year * 10000 ) + ( _month * 100 ) + _day; // reasonably unique unless we're doing something weird
        }
    }
}
