/*
 * Keeps up to 128 strings in fixed slots and orders them by recency in a doubly linked list held
 * in the _next and _prev index arrays, with -1 meaning none. Add returns false with the existing
 * slot on a hit, or true with the slot it filled on a miss. Both hits and indexer reads move the
 * slot to the front.
 */
using System;

namespace PELRAVIA
{
   // Most Recently Used cache of strings.
   public class StringMRU
   {
      private const int MRU_DEPTH = 128;
      private int _count;
      private string[] _values = new string[MRU_DEPTH];
      private int _first = -1;
      private int _last = -1;
      private int[] _next = new int[MRU_DEPTH];
      private int[] _prev = new int[MRU_DEPTH];

      internal void Clear()
      {
         _first = _last = -1;
         _count = 0;
      }

      public string this[int index]
      {
         get
         {
            string str = _values[index];
            _MoveToFront(index);
            return str;
         }
      }

		/// <summary>
		/// Unlinks the slot and relinks it at the head; a slot other than _first with no
		/// predecessor means the links are inconsistent, so it throws.
		/// </summary>
		private void _MoveToFront(int index)
      {
         if (index == _first)
            return;

         int prev = _prev[index];
         int next = _next[index];
         if (prev == -1)
            throw new InvalidOperationException();
         _next[prev] = next;

         if (next == -1)
            _last = prev;
         else
            _prev[next] = prev;
         _prev[_first] = index;
         _next[index] = _first;
         _prev[index] = -1;

         _first = index;
      }

      public bool Add(string value, out int outindex)
      {
         int index = _first;

         // See if we already have the name at the MRU.
         while (index != -1)
         {
            string str = _values[index];
            // Comparing first characters is a quick pre-check before string.Equals; the length
            // tests keep an empty string from being indexed.
            if ((value.Length == 0 || str.Length == 0 || value[0] == str[0]) && string.Equals(str, value))
            {
               _MoveToFront(index);
               outindex = index;
               // Found the name -- dont need to add, just return.
               return false;
            }

            index = _next[index];
         }

         // When full, the least recent slot is overwritten with the new value and moved to the
         // front, so its slot number is reused.
         if (_count == MRU_DEPTH)
         {
            // We've reached max capacity.  Just rotate the last one we have
            // to the front.
            outindex = _last;
            _values[_last] = value;
            _MoveToFront(_last);
            return true;
         }

         outindex = _count;
         _values[_count] = value;
         if (_count == 0)
         {
            _first = _last = 0;
            _next[0] = _prev[0] = -1;
         }
         else
         {
            _next[_count] = _first;
            _prev[_count] = -1;
            _prev[_first] = _count;
            _first = _count;
         }

         _count++;
         return true;
      }
   };
}
