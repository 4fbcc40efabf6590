/*
 * Keeps the best n items seen so far in a SortedSet ordered by descending relevance. Max is
 * therefore the weakest entry, and _minrel caches its relevance as the bar a new item must beat
 * once the set is full. Enumeration yields items from most to least relevant.
 */
using System.Collections;
using System.Collections.Generic;

namespace Base;

// Collection of the N items with the highest relevance.  Does not
// hold more than N items.

public class TopN<T> : IEnumerable<T>
{
    public TopN(int n)
    {
        _n = n;
    }

    /// <summary>
    /// While the set is not full, any relevance is accepted. Once it is full, the relevance must be
    /// strictly above _minrel, so a tie with the weakest item is rejected. An n of 0 accepts
    /// nothing.
    /// </summary>
    public bool   WouldAdd(double rel)     => _n == 0 ? false : (_list.Count < _n ? true : (rel > _minrel));
    public void   Add(double rel, T item) 
    {
        if (_n == 0)
            return;
        else if (_list.Count < _n)
        {
            _list.Add(new Container(rel, item));
            _minrel = _list.Max.Relevance;
        }
        else if (rel > _minrel)
        {
            // Example: with n=2 holding 0.9 and 0.5, Add(0.7) drops 0.5, and the bar becomes 0.7.
            _list.Remove(_list.Max);
            _list.Add(new Container(rel, item));
            _minrel = _list.Max.Relevance;
        }
    }

    public IEnumerable<System.Tuple<T,double>> GetItemsWithRelevance()
    {
        foreach (var x in _list)
            yield return System.Tuple.Create(x.Item, x.Relevance);
    }

    public IEnumerator<T> GetEnumerator()
    {
        foreach (var x in _list)
            yield return x.Item;
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (var x in _list)
            yield return x.Item;
    }
        
    class Container : System.IComparable<Container>
    {
        public double Relevance;
        public T Item;
        
        public Container(double rel, T item) {
            Relevance = rel;
            Item = item;
        }
        public int CompareTo(Container other)
        {
            // The comparison is reversed, so higher relevance sorts first and the set's Max is the
            // least relevant entry.
            int r = other.Relevance.CompareTo(Relevance);

            // Equal relevance falls back to the items' own ordering or to their hash codes. A
            // result of 0 makes SortedSet treat the two as one entry.
            if (r == 0) {
                if (Item is System.IComparable<T>i && other.Item is System.IComparable<T> o)
                    return o.CompareTo(Item);
                else
                    return other.Item.GetHashCode().CompareTo(Item.GetHashCode());
            }

            return r;
        }
        public override bool Equals(object obj)
        {
            return object.Equals(Item, ((Container) obj).Item);
        }
        public override int GetHashCode() { return Item.GetHashCode(); }
    }

    double _minrel;
    int _n;
    SortedSet<Container> _list = new SortedSet<Container>();
}
