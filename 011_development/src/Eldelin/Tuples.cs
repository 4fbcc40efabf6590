namespace Eldelin
{
    using System;

    /// <summary>
    /// Pair of things. This is like Tuple<T1, T2> except that you can access the things by name.
    /// </summary>
    [Serializable]
    public struct Pair<TFirst, TSecond>
    {
        /// <summary>
        /// Construct the pair from two things.
        /// First arg becomes the first thing; second arg becomse the second thing.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        public Pair(TFirst first, TSecond second)
        {
            _first = first;
            _second = second;
        }

        /// <summary>
        /// Get the first member of the pair
        /// </summary>
        public TFirst First { get { return _first; } }

        /// <summary>
        /// Get the second member of the pair
        /// </summary>
        public TSecond Second { get { return _second; } }

        /// <summary>
        /// turn into a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null member throws here, including default(Pair) when either type is a reference
            // type.
            return "(" + _first.ToString() + ", " + _second.ToString() + ")";
        }

        /// <summary>
        /// Only the constructor assigns these; [Serializable] stores them by field name, so renames
        /// change the serialized form.
        /// </summary>
        private TFirst _first;
        private TSecond _second;
    }

    /// <summary>
    /// Triple of things. This is like Tuple<T1, T2, T3> except that you can access the things by name.
    /// </summary>
    [Serializable]
    public struct Triple<TFirst, TSecond, TThird>
    {
        /// <summary>
        /// Construct the Triple from three things.
        /// First arg becomes the first thing; second arg becomse the second thing.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        public Triple(TFirst first, TSecond second, TThird third)
        {
            _first = first;
            _second = second;
            _third = third;
        }

        /// <summary>
        /// Get the first member of the Triple
        /// </summary>
        public TFirst First { get { return _first; } }

        /// <summary>
        /// Get the second member of the Triple
        /// </summary>
        public TSecond Second { get { return _second; } }

        /// <summary>
        /// Get the third member of the Triple
        /// </summary>
        public TThird Third { get { return _third; } }

        /// <summary>
        /// turn into a string
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Same null rule as Pair; members 1, 2, 3 print as "(1, 2,3)".
            return "(" + _first.ToString() + ", " + _second.ToString() + "," + _third.ToString() + ")";
        }

        /// <summary>
        /// As in Pair, only the constructor assigns these, and renaming them changes the serialized
        /// form.
        /// </summary>
        private TFirst _first;
        private TSecond _second;
        private TThird _third;
    }
}
