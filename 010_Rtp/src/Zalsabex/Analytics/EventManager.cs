/*
 * Keeps analytics state in a LevelDb database under the data directory and uploads stored events.
 * Each record key starts with one byte naming its kind (event, user id, super property, local
 * state), and the constructor reads every record back into memory. _Report writes events to the
 * database and to _pending, then restarts a one-shot 60-second timer. When the timer fires, the
 * pending events are sent in batches through EventsProxy and deleted once accepted or abandoned.
 * _lock guards the in-memory collections and database writes, and after a database failure or
 * Dispose most methods return without effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Base;
using Eldelin;
using Zalsabex.ServiceProxies;

namespace Zalsabex.Analytics
{
    public class EventManager : IDisposable
    {
        /// <summary>
        /// Monitor locks are re-entrant, which AddUserId relies on when it calls RemoveUserId while
        /// already holding this lock.
        /// </summary>
        private readonly object _lock = new object();
        private readonly LevelDb.Database _db;
        private readonly Dictionary<string, PropertyValue> _superprops = new Dictionary<string, PropertyValue>();
        /// <summary>
        /// Holds at most the 100 newest reported events for GetDebugLog. These are never persisted.
        /// </summary>
        private readonly Queue<Event> _recentevents = new Queue<Event>();
        private readonly EventsProxy _eventsproxy = new EventsProxy(null);

        private bool _isdisposed;
        private bool _dbfailed;
        /// <summary>
        /// Last sequence number used in event keys. The constructor restores the largest stored
        /// one, so new keys do not overwrite saved events.
        /// </summary>
        private long _evseq;
        /// <summary>
        /// Events written to the database but not yet sent, each paired with its database key so
        /// FreeEvents can delete the exact record.
        /// </summary>
        private List<(byte[],Event)> _pending = new List<(byte[],Event)>();
        private Timer _timer;
        /// <summary>
        /// Each new event restarts the timer. A steady stream of reports less than a minute apart
        /// therefore postpones the flush until a minute after the last one.
        /// </summary>
        private const int DebouncePeriodMs = 60*1000;
        private string _dbpath;
        private HashSet<string> _userids = new HashSet<string>();
        private Dictionary<string, PropertyValue> _localstate = new Dictionary<string, PropertyValue>();

        /// <summary>
        /// First byte of every database key. In an event key it is followed by a sequence number;
        /// in the other kinds, by the name written by PACK.
        /// </summary>
        private const byte REC_EVENT = 1;
        private const byte REC_USERID = 2;
        private const byte REC_SUPERPROPERTY = 3;
        private const byte REC_LOCAL_STATE = 4;

        private CallingThreadEvent<Action<EventManager>> DebugLogChangedEvent;

        /// <summary>
        /// Returns a copy taken from Instance rather than from this object, in set order; Event
        /// reorders it.
        /// </summary>
        internal IList<string> UserIds => Instance._userids.ToList();

        /// <summary>
        /// Database error handler: marks the manager failed, closes the database and deletes its
        /// directory, which drops every unsent event and stored setting.
        /// </summary>
        private void ev_db_error(LevelDb.Database db, Exception e)
        {
            Log.WriteWarning("[ae] Analytics stopped, Clearing cache due to error: " + e.Message);
            _dbfailed = true;
            _db.Dispose();
            Directory.Delete(_dbpath, recursive:true);
        }

        public EventManager(string datadir)
        {
            try {
                // The path is stored before opening so the recovery branch below can delete the
                // directory.
                _dbpath = Path.Combine(datadir, "orbit_v3.db");
                try {
                    _db = new LevelDb.Database(Path.Combine(datadir,"orbit_v3.db"));
                    _db.Error += ev_db_error;
                    var count = 0;

                    _pending = new List<(byte[],Event)>();
                    // Records are dispatched on their first key byte; keys with any other first
                    // byte are ignored.
                    foreach (var kvp in _db) {
                        if (kvp.Key[0] == REC_EVENT) {
                            var pos = 1;
                            // Example: stored event keys with sequences 4 and 9 leave _evseq at 9,
                            // so the next report writes 10.
                            _evseq = Math.Max(BinaryHelper.ReadLong(kvp.Key, ref pos), _evseq);
                            count+=1;
                            var i=0;
                            var ev = new Event(kvp.Value.Data, ref i);
                            _pending.Add((kvp.Key,ev));
                        } else if (kvp.Key[0] == REC_SUPERPROPERTY) {
                            var pos = 1;
                            var name = BinaryHelper.ReadString(kvp.Key, ref pos);
                            var i=0;
                            var v = new PropertyValue(kvp.Value.Data, ref i);
                            _superprops[name] = v;
                        } else if (kvp.Key[0] == REC_USERID) {
                            var pos = 1;
                            var userid = BinaryHelper.ReadString(kvp.Key, ref pos);
                            _userids.Add(userid);
                        } else if (kvp.Key[0] == REC_LOCAL_STATE) {
                            var pos = 1;
                            var name = BinaryHelper.ReadString(kvp.Key, ref pos);
                            var i=0;
                            var v = new PropertyValue(kvp.Value.Data, ref i);
                            _localstate[name] = v;
                        }
                    }
                    // Starts the flush timer if saved events were found. Events from an earlier
                    // run are then sent about a minute after start-up, unless later reports
                    // postpone the flush.
                    OnEventsAdded();
                    Log.WriteTrace($"[orbit] init seq={_evseq}, pending={count}, spcount={_superprops.Count}, uidcount={_userids.Count}");
                } catch (Exception e) {
                    // Any failure while opening or reading deletes the database directory and
                    // recreates an empty database. If that also fails, the outer handler disables
                    // the manager.
                    Log.WriteWarning("[orbit] init failed due to " + e.Message + ", reiniting");

                    if (_db != null) {
                        try {
                            _db.Dispose();
                        } catch {
                        }
                    }

                    Directory.Delete(_dbpath, recursive:true);
                    _db = new LevelDb.Database(Path.Combine(datadir,"orbit_v3.db"));
                    _db.Error += ev_db_error;
                }
            } catch (Exception e) {
                Log.WriteWarning("[orbit] init failed again, disabling due to:\n" + e);
                _dbfailed = true;
            }
        }

        public void AddUserId(string userid)
        {
            // This check runs before the lock and before the failed/disposed test, so an id
            // without ':' throws even when the manager is disabled.
            if (!userid.Contains(":")) {
                throw new FormatException("invalid user id: " + userid + ", must have namespace prefix like 'zalsabex:XXX'");
            }

            lock (_lock) {
                if (_dbfailed || _isdisposed) {
                    return;
                }

                // Adding a zalsabex id first removes every other zalsabex id: {zalsabex:1, web:9}
                // plus zalsabex:2 leaves {web:9, zalsabex:2}. The set is copied with ToList
                // because RemoveUserId changes it during the loop.
                if (userid.StartsWith("zalsabex:", StringComparison.Ordinal)) {
                    // only keep a single zalsabex:XXX identity
                    foreach (var u in _userids.ToList()) {
                        if (u.StartsWith("zalsabex:", StringComparison.Ordinal)) {
                            RemoveUserId(u);
                        }
                    }
                }

                _userids.Add(userid);
                // The id is stored in the key itself; the value is empty.
                _db.Put(PACK(REC_USERID, userid), Array.Empty<byte>());
            }
        }

        public void RemoveUserId(string userid)
        {
            lock (_lock) {
                if (_dbfailed || _isdisposed) {
                    return;
                }

                _userids.Remove(userid);
                _db.Delete(PACK(REC_USERID, userid));
            }
        }

        /// <summary>
        /// Callers hold _lock or run during construction. Disposing the old timer and creating a
        /// new one resets the 60-second countdown, and a period of -1 makes the timer fire once.
        /// </summary>
        private void OnEventsAdded()
        {
            if (_dbfailed || _isdisposed) {
                return;
            }
            if (_pending.Count > 0) {
                if (_timer != null) {
                    _timer.Dispose();
                }
                _timer = new Timer(_ => FlushCallback(), null, DebouncePeriodMs, -1);
            }
        }

        /// <summary>
        /// Starts a flush immediately. Because FlushCallback is async void, this returns at the
        /// first awaited upload, not when all batches are done.
        /// </summary>
        public void Flush()
        {
            FlushCallback();
        }

        private async void FlushCallback()
        {
            if (_dbfailed || _isdisposed) {
                return;
            }

            // NOTE we don't hold the lock while flushing - this could be an abnormally long process
            List<(byte[],Event)> pending;
            // The pending list is taken and cleared under the lock, and the network work below
            // runs without it, so reports can continue during a slow upload.
            lock (_lock) {
                pending = _pending.ToList();
                _pending.Clear();
            }

            // max age before we drop events
            var threshold = RealTime.UtcNow - TimeSpan.FromDays(30);

            // remove events that are too old already
            var prefilterlen = pending.Count;
            // Events older than 30 days are removed from this flush and counted. The count is
            // itself reported as an app.events_dropped event, which enters _pending and restarts
            // the timer.
            pending = pending.Where(x => x.Item2.Timestamp > threshold).ToList();

            if (prefilterlen > pending.Count) {
                Instance.Report(new Event {
                    Type = "app.events_dropped",
                    Properties =
                    {
                        {"event_count", prefilterlen - pending.Count},
                        {"reason", "too_old"},
                    }
                });
            }

            if (pending.Count == 0) {
                return;
            }

            // Events are sent in the chunks produced by Partition(100). Each chunk is pushed and
            // settled independently, so one failed chunk does not affect the others.
            var batches = pending.Partition(100);

            foreach (var events in batches) {
                try {
                    // The upload target is "dev" or "stable", depending on Utils.IsDevEnvironment.
                    var r = await _eventsproxy.Push(events.Select(x => x.Item2.ToJson()), Utils.IsDevEnvironment ? "dev" : "stable");
                    // Network errors, timeouts and service-unavailable responses put the batch
                    // back into _pending, and its records stay in the database. No timer is
                    // started for them here, so the retry waits for the next report, Flush call or
                    // restart.
                    if (r.Status == Status.NetworkError
                    || r.Status == Status.NetworkTimeout
                    || r.Status == Status.ServiceUnavailable) {

                        // leave it in the DB and try again next time
                        lock (_lock) {
                            _pending.AddAll(events);
                        }
                        continue;
                    }

                    // Accepted batches are deleted from the database; they were already taken out
                    // of _pending above.
                    if (r.IsSuccess) {
                        FreeEvents(events);
                        continue;
                    }

                    // A rejected request would fail again, so the batch is deleted and its size
                    // reported.
                    if (r.Status == Status.InvalidRequest) {
                        // our request is bad, failed to validate. free the events.
                        Instance.Report(new Event {
                            Type = "app.events_dropped",
                            Properties =
                            {
                                {"event_count", events.Count},
                                {"reason", "http_invalid_request"},
                            }
                        });
                        FreeEvents(events);
                        continue;
                    }
                } catch (Exception ex) {
                    // something went wrong, free the events - we don't want to keep retrying them forever
                    Instance.Report(new Event {
                        Type = "app.events_dropped",
                        Properties =
                        {
                            {"event_count", events.Count},
                            {"reason", "unhandled_exception"},
                            {"exception_type", ex.GetType().FullName},
                            {"exception_message", ex.Message},
                        }
                    });
                    FreeEvents(events);
                }
            }
        }

        /// <summary>
        /// Does not flush. It only throws ObjectDisposedException if Dispose ran between the
        /// unlocked check and taking the lock.
        /// </summary>
        private void FlushIfNeeded()
        {
            if (_dbfailed || _isdisposed) {
                return;
            }
            lock (_lock) {
                if (_isdisposed) throw new ObjectDisposedException("EventManager");
            }
        }

        /// <summary>
        /// Takes _lock before calling FlushIfNeeded, which takes it again; re-entrant locking
        /// allows this.
        /// </summary>
        private void ev_reachability_changed(NetworkReachability reachability)
        {
            if (_dbfailed || _isdisposed) {
                return;
            }
            lock (_lock) {
                if (_isdisposed) throw new ObjectDisposedException("EventManager");
                FlushIfNeeded();
            }
        }

        /// <summary>
        /// Any exception from _Report, including validation errors from Event.WriteTo, is logged as
        /// a warning and not rethrown.
        /// </summary>
        public void Report(params Event[] evs)
        {
            try {
                _Report(evs);
            } catch (Exception e) {
                Log.WriteWarning($"[ae] report: {e}");
            }
        }

        private void _Report(params Event[] evs)
        {
            if (_dbfailed || _isdisposed) {
                return;
            }

            // If any event's Type lacks a '.', the whole call returns and none of the events is
            // stored: reporting app.start together with click stores neither. A null Type throws,
            // which Report logs.
            foreach (var ev in evs) {
                if (!ev.Type.Contains(".")) {
                    return;
                }
            }

            lock (_lock) {
                // Checked again under the lock because Dispose or a database error may have
                // happened after the first check.
                if (_dbfailed || _isdisposed) {
                    return;
                }
                if (_isdisposed) throw new ObjectDisposedException("EventManager");

                // Ring buffer: when a 101st event arrives, the oldest is dropped.
                foreach (var evm in evs) {
                    _recentevents.Enqueue(evm);
                    if (_recentevents.Count > 100) {
                        _recentevents.Dequeue();
                    }
                }
                // Debug listeners run while _lock is held.
                DebugLogChangedEvent.Invoke(h => h(this));

                {
                    // All events of one call go into one write batch. WriteTo validates each
                    // event, so an invalid one throws before _db.Write and no record from this
                    // call reaches the database.
                    using (var batch = new LevelDb.WriteBatch()) {
                        foreach (var evm in evs) {
                            using (var key = new MemoryStream()) {
                                using (var data = new MemoryStream()) {

                                    BinaryHelper.WriteByte(REC_EVENT, key);
                                    // Pre-increment gives each event a fresh sequence number in
                                    // its key.
                                    BinaryHelper.WriteLong(++_evseq, key);

                                    evm.WriteTo(data);

                                    var k = key.ToArray();
                                    batch.Put(k, data.ToArray());
                                    _pending.Add((k,evm));
                                }
                            }
                        }

                        _db.Write(batch);
                    }
                    OnEventsAdded();
                }
            }
        }

        /// <summary>
        /// Returns the newest events first as debug text: with 100 recent events and n = 50, the 50
        /// most recent are returned. It returns an empty list when failed or disposed.
        /// </summary>
        public IList<string> GetDebugLog(int n = 50)
        {
            lock (_lock) {
                if (_dbfailed || _isdisposed) {
                    return EmptyArray<string>.Instance;
                }
                return _recentevents.Reverse().Take(n).Select(x => x.ToString()).ToList();
            }
        }

        public event Action<EventManager> DebugLogChanged
        {
            add => DebugLogChangedEvent.Add(value);
            remove => DebugLogChangedEvent.Remove(value);
        }

        /// <summary>
        /// Super property changes affect only events constructed afterwards, since Event copies
        /// them in its constructor.
        /// </summary>
        public void RemoveSuperProperty(string name)
        {
            if (_dbfailed || _isdisposed) {
                return;
            }
            lock (_lock) {
                if (_isdisposed) throw new ObjectDisposedException("EventManager");

                _superprops.Remove(name);
                _db.Delete(PACK(REC_SUPERPROPERTY, name));
            }
        }

        public void SetSuperProperty(string name, PropertyValue value)
        {
            if (_dbfailed || _isdisposed) {
                return;
            }
            lock (_lock) {
                if (_isdisposed) throw new ObjectDisposedException("EventManager");

                _superprops[name] = value;
                // The constructor reads this back with PropertyValue(byte[], ref int).
                _db.Put(PACK(REC_SUPERPROPERTY, name), value.ToArray());
            }
        }

        /// <summary>
        /// Keys are the name plus ':' and the value type, matching the property keys built by
        /// Event.ToJson. An event property of the same name and type therefore overrides the super
        /// property.
        /// </summary>
        internal JDictionary GetSuperPropertiesJson()
        {
            var ch = new JDictionary();

            if (_superprops != null) {
                foreach (var kvp in _superprops) {
                    ch[kvp.Key + ":" + kvp.Value.Type.ToString()] = kvp.Value.ToJson();
                }
            }

            return ch;
        }


        /// <summary>
        /// Free the events from the database.
        /// </summary>
        /// <param name="events"></param>
        private void FreeEvents(List<(byte[],Event)> events)
        {
            // All deletions go in one batch. Once the manager is failed or disposed nothing is
            // deleted, and the records remain in the database.
            lock (_lock) {
                if (_dbfailed || _isdisposed) {
                    return;
                }
                using (var batch = new LevelDb.WriteBatch()) {
                    foreach (var ev in events) {
                        var key = ev.Item1;
                        batch.Delete(key);
                    }
                    _db.Write(batch);
                }
            }
        }

        /// <summary>
        /// Builds a key from a record-kind byte followed by the string, which the constructor reads
        /// back starting at position 1.
        /// </summary>
        private byte[] PACK(byte b, string s)
        {
            using (var key = new MemoryStream()) {
                BinaryHelper.WriteByte(b, key);
                BinaryHelper.WriteString(s, key);
                return key.ToArray();
            }
        }

        /// <summary>
        /// Event constructors and UserIds read this, so it must be set before a parameterless Event
        /// is created.
        /// </summary>
        public static EventManager Instance { get; set; }

        public void RemoveLocalState(string name)
        {
            SetLocalState(name, null);
        }

        /// <summary>
        /// A null value deletes the entry from memory and from the database. Otherwise the value
        /// replaces the stored one and is persisted under a REC_LOCAL_STATE key.
        /// </summary>
        public void SetLocalState(string name, PropertyValue value)
        {
            lock (_lock) {
                if (value == null) {
                    _localstate.Remove(name);
                    _db.Delete(PACK(REC_LOCAL_STATE, name));
                } else {
                    _localstate[name] = value;
                    using (var data = new MemoryStream()) {
                        value.WriteTo(data);
                        _db.Put(PACK(REC_LOCAL_STATE, name), data.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Returns false with a null value when the entry is missing or the manager is failed or
        /// disposed.
        /// </summary>
        public bool TryGetLocalState(string name, out PropertyValue value)
        {
            lock (_lock) {
                if (_dbfailed || _isdisposed) {
                    value = null;
                    return false;
                }
                return _localstate.TryGetValue(name, out value);
            }
        }

        /// <summary>
        /// The typed overloads convert the stored value through the matching PropertyValue
        /// accessor, and return the type's default when the lookup fails.
        /// </summary>
        public bool TryGetLocalState(string name, out DateTime value)
        {
            if (TryGetLocalState(name, out PropertyValue pv)) {
                value = pv.DateTimeValue;
                return true;
            }
            value = default;
            return false;
        }

        public bool TryGetLocalState(string name, out bool value)
        {
            if (TryGetLocalState(name, out PropertyValue pv)) {
                value = pv.BoolValue;
                return true;
            }
            value = false;
            return false;
        }

        public bool TryGetLocalState(string name, out double value)
        {
            if (TryGetLocalState(name, out PropertyValue pv)) {
                value = pv.DoubleValue;
                return true;
            }
            value = 0;
            return false;
        }

        public bool TryGetLocalState(string name, out int value)
        {
            if (TryGetLocalState(name, out PropertyValue pv)) {
                value = pv.IntValue;
                return true;
            }
            value = 0;
            return false;
        }

        public bool TryGetLocalState(string name, out string value)
        {
            if (TryGetLocalState(name, out PropertyValue pv)) {
                value = pv.StringValue;
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Repeated calls return at once. The flag is set first and errors from closing the
        /// database or timer are swallowed, so later calls see a disposed manager even if closing
        /// failed.
        /// </summary>
        public void Dispose()
        {
            lock (_lock) {
                if (_isdisposed) {
                    return;
                }
                _isdisposed = true;
                try {
                    _db?.Dispose();
                } catch {}
                try {
                    _timer?.Dispose();
                } catch {}
            }
        }
    }
}
