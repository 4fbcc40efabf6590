/*
 * Holds a message of three track-id lists and an optional DidPreplay flag, using the same pattern
 * as the other message types: SetField appends one value per call, and unknown names go into a
 * DynamicMessage created on first need. Clone rebuilds the lists independently, and Serialize
 * writes the lists, then the flag if present, then any unknown fields. No field is required, so
 * Validate accepts any state.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Messaging;

namespace TransportDb {
  public class SwimState : IMessage, ICloneable {
    /// <summary>
    /// Null until a name this class does not handle arrives; it holds those fields for Clone and
    /// Serialize.
    /// </summary>
    private DynamicMessage _dynamicmessage;
    private List<long> _AlreadySwamTrackIds = new List<long>();
    private List<long> _ThumbsUpTrackIds = new List<long>();
    private List<long> _ThumbsDownTrackIds = new List<long>();
    /// <summary>
    /// Null means not given, and Serialize omits the field in that case.
    /// </summary>
    private bool? _DidPreplay;

    public SwimState() {}

    /// <summary>
    /// Every caller of Empty receives the same instance, so changes made through it are shared.
    /// </summary>
    public static SwimState Empty {
        get { return Singleton.Instance; }
    }

  /// <summary>The canonical type name for messages of this kind.</summary>
  public string MessageTypeName { get { return GetType().FullName; } }

    /// <summary>
    /// The getter returns the live list, while the setter stores a copy of the given sequence.
    /// </summary>
    public IList<long> AlreadySwamTrackIds {
      get { return _AlreadySwamTrackIds; }
      set { _AlreadySwamTrackIds = new List<long>(value); }
    }
    public IList<long> ThumbsUpTrackIds {
      get { return _ThumbsUpTrackIds; }
      set { _ThumbsUpTrackIds = new List<long>(value); }
    }
    public IList<long> ThumbsDownTrackIds {
      get { return _ThumbsDownTrackIds; }
      set { _ThumbsDownTrackIds = new List<long>(value); }
    }
    public bool? DidPreplay {
      get { return _DidPreplay; }
      set { _DidPreplay = value; }
    }

    public override string ToString() {
      return StringMessageWriter.MessageToStringForLog(this);
    }
    /// <summary>
    /// Each call appends one id, so SetField("ThumbsUpTrackIds", 5L) and then 7L gives [5, 7]. A
    /// name such as "ThumbsSideways" enters case 'T', matches nothing, and is passed to the
    /// DynamicMessage.
    /// </summary>
    public void SetField(string name, object value) {
      switch (name[0]) {
        case 'A':
          if (name == "AlreadySwamTrackIds") {
            long item = (long)value;
            _AlreadySwamTrackIds.Add(item);
            return;
          }
          break;
        case 'T':
          if (name == "ThumbsUpTrackIds") {
            long item = (long)value;
            _ThumbsUpTrackIds.Add(item);
            return;
          }
          else if (name == "ThumbsDownTrackIds") {
            long item = (long)value;
            _ThumbsDownTrackIds.Add(item);
            return;
          }
          break;
        case 'D':
          if (name == "DidPreplay") {
            // The value is unboxed as bool, so a null value throws instead of clearing DidPreplay.
            DidPreplay = (bool)value;
            return;
          }
          break;
        default:
          break;
      }
      if (_dynamicmessage == null) {
        _dynamicmessage = new DynamicMessage();
      }
      _dynamicmessage.SetField(name, value);
    }
    public object Clone() {
      SwimState res = new SwimState();
      using (List<long>.Enumerator e = _AlreadySwamTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        res.AlreadySwamTrackIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _ThumbsUpTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        res.ThumbsUpTrackIds.Add(e.Current);
      } }
      using (List<long>.Enumerator e = _ThumbsDownTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        res.ThumbsDownTrackIds.Add(e.Current);
      } }
      res.DidPreplay = DidPreplay;
      if (_dynamicmessage != null)
        res._dynamicmessage = (DynamicMessage)_dynamicmessage.Clone();
      return res;
    }
    /// <summary>
    /// Each list is written between BeginArray and EndArray even when it is empty.
    /// </summary>
    public void Serialize(IMessageWriter writer) {
      writer.BeginArray("AlreadySwamTrackIds");
      using (List<long>.Enumerator e = _AlreadySwamTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("AlreadySwamTrackIds", e.Current);
      } }
      writer.EndArray("AlreadySwamTrackIds");
      writer.BeginArray("ThumbsUpTrackIds");
      using (List<long>.Enumerator e = _ThumbsUpTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("ThumbsUpTrackIds", e.Current);
      } }
      writer.EndArray("ThumbsUpTrackIds");
      writer.BeginArray("ThumbsDownTrackIds");
      using (List<long>.Enumerator e = _ThumbsDownTrackIds.GetEnumerator()) { while (e.MoveNext()) {
        writer.WriteField("ThumbsDownTrackIds", e.Current);
      } }
      writer.EndArray("ThumbsDownTrackIds");
      if (_DidPreplay.HasValue)
        writer.WriteField("DidPreplay", _DidPreplay.Value);
      if (_dynamicmessage != null)
        _dynamicmessage.Serialize(writer);
    }
      /// <summary>
      /// Every call goes to the DynamicMessage, since this class has no object-typed fields.
      /// </summary>
      public IMessage MakeObjectField(string name) {
        if (_dynamicmessage == null) {
          _dynamicmessage = new DynamicMessage();
        }
        return _dynamicmessage.MakeObjectField(name);
      }
    /// <summary>
    /// Does nothing, because this message has no non-nullable scalar fields to check.
    /// </summary>
    public void Validate(string prefix) {
    }

    /// <summary>
    /// Empties the lists in place, clears DidPreplay and drops any extra fields.
    /// </summary>
    public void Clear() {
      _AlreadySwamTrackIds.Clear();
      _ThumbsUpTrackIds.Clear();
      _ThumbsDownTrackIds.Clear();
      _DidPreplay = default(bool?);
      _dynamicmessage = null;
    }

    internal class Singleton {
      private Singleton() {}
      public static SwimState Instance = new SwimState();
    }
  }
}
