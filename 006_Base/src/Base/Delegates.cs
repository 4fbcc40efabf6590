/*
 * Shared delegate and interface types: a change event for indexed object sources, a generic change
 * event, a device category, and callback delegates that take from zero to three arguments.
 */
using Base.IO;


namespace System {

public delegate void DataSourceChangedDelegate(IDataSource source);
public interface IChanged<T>  { event Action<T> Changed; }

public interface IDataSource
{
    event DataSourceChangedDelegate Changed;
                                                      
    int    Count { get; }
    object this[int index] { get; }
}
}

namespace Base {
public enum DeviceClass { Desktop, Tablet, Phone }

public delegate void Thunk();

public delegate void Callback<T>(T x);                 // callback delegate types
public delegate void Callback<T,U>(T x, U y);
public delegate void CallbackWithCount<T>(T x, int totalresults);
public delegate void Callback<T,U,V>(T x, U y, V z);
}
