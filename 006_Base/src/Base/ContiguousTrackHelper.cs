/*
 * Collects disc and track number pairs and decides whether they form one unbroken run that starts
 * at disc 1, track 1. Add stores each pair, using disc 1 when the disc is null. A null track marks
 * the whole set as failed, and later adds are ignored until Clear. IsContiguous sorts the stored
 * pairs in place and walks neighbouring pairs, returning false at the first gap or repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Base
{
	public class ContiguousTrackHelper
	{
		/// <summary>
		/// When true, a new disc number only has to be higher than the previous one, not exactly
		/// one higher.
		/// </summary>
		private bool _allowmissingdiscs;

		public ContiguousTrackHelper() : this(allowmissingdiscs: false)
		{
		}

		List<Tuple<int, int>> _values = new List<Tuple<int, int>>();
		bool _invalid = false;

		public ContiguousTrackHelper(bool allowmissingdiscs)
		{
			_allowmissingdiscs = allowmissingdiscs;
		}

		public void Clear()
		{
			_values.Clear();
			_invalid = false;
		}

		public void Add(int? nullmedianumber, int? nulltracknumber)
		{
			if (_invalid)
				return;

			if (!nulltracknumber.HasValue)
			{
				// The set can no longer pass, so this flag stays set until Clear.
				_invalid = true;
				return;
			}
			_values.Add(Tuple.Create(nullmedianumber ?? 1, nulltracknumber.Value));
		}

		/// <summary>
		/// This is static, so it turns tracing on or off for every instance.
		/// </summary>
		public static bool _trace = false;

		public bool IsContiguous
		{
			get
			{
				if (_trace)
					Log.WriteInfo("In Contiguator");
				if (_invalid)
				{
					if (_trace)
						Log.WriteInfo("    fail invalid");
					return false;
				}
				if (_values.Count == 0)
				{
					if (_trace)
						Log.WriteInfo("    fail no values");
					return false;
				}

				// For example, adds of (2,1), (1,2), (1,1) are checked as 01-01, 01-02, 02-01.
				_values.Sort((x, y) =>
				{
					var medianumber = x.Item1.CompareTo(y.Item1);
					if (medianumber != 0)
						return medianumber;
					return x.Item2.CompareTo(y.Item2);
				});

				var last = _values.First();

				// tests use 01-00 as track 1
				if (last.Item1 != 1 || (last.Item2 != 1 && last.Item2 != 0))
				{
					if (_trace)
						Log.WriteInfo("    fail first track is not 01-01");
					return false;
				}

				foreach (var current in _values.Skip(1))
				{
					if (_trace)
						Log.WriteInfo("    examine {0:00}-{1:00}", current.Item1, current.Item2);
					if (current.Item1 != last.Item1)
					{
						if (_allowmissingdiscs)
						{
							if (current.Item1 < last.Item1)
							{
								if (_trace)
									Log.WriteInfo("    fail dup media numbers");
								return false;
							}
						}
						else
						{
							// different media numbers
							if (current.Item1 != (last.Item1 + 1))
							{
								if (_trace)
									Log.WriteInfo("    fail non contiguous media numbers");
								return false;
							}
						}
						// For example, 01-03 followed by 02-02 fails here.
						if (current.Item2 != 1)
						{
							if (_trace)
								Log.WriteInfo("    fail media number doesn't start at track 1");
							return false;
						}
					}
					else if (current.Item2 != last.Item2)
					{
						if (current.Item2 != (last.Item2 + 1))
						{
							if (_trace)
								Log.WriteInfo("    fail non contiguous track numbers");
							return false;
						}
					}
					else
					{
						// The same disc and track were added twice.
						if (_trace)
							Log.WriteInfo("    fail dup");
						return false;
					}
					last = current;
				}
				if (_trace)
					Log.WriteInfo("    contiguous!");
				return true;
			}
		}
	}
}
