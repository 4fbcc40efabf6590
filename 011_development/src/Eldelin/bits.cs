/*
 * Keeps a process-wide table of named configuration values ("bits"). The table starts from a
 * cached registry copy, is overridden by "bit:"-prefixed command-line arguments, and can be
 * refreshed by posting descriptive program info to a remote endpoint. Bits.Get hands out one Bit
 * object per name, creating an unset one if needed, so callers can hold it and subscribe to
 * Changed. Later refreshes change that same object through Set or Unset rather than replacing it.
 * Update merges concurrent refreshes into one shared task, caches the response in the registry,
 * and reapplies command-line values so they win over server values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using Base;

namespace Eldelin
{
    public static class Bits
    {
        /// <summary>
        /// The refresh now running, shared by every concurrent Update caller; each exit path of
        /// _Update clears it so the next Update starts a new request.
        /// </summary>
        static private Task? _inprogress_update_task = null;
        /// <summary>
        /// The one lock guarding _bits, _requestbits, _myinfo and _inprogress_update_task.
        /// </summary>
        static private readonly object _lock = new();
        /// <summary>
        /// Maps a name to its Bit. Entries are only unset, never removed, so Bit references handed
        /// out by Get keep receiving Changed events.
        /// </summary>
        static private readonly Dictionary<string,Bit> _bits = new();
        /// <summary>
        /// Prefixes joined with commas into the request URL path.
        /// </summary>
        static private readonly HashSet<string> _requestbits = new();
        /// <summary>
        /// Key/value info sent as the JSON body of each refresh.
        /// </summary>
        static private JDictionary _myinfo = new();
        /// <summary>
        /// Names set from the command line; a refresh never unsets these, even when the server
        /// omits them.
        /// </summary>
        static private HashSet<string> _commandline_keys = new();

        /// <summary>
        /// Enabled by the "bitstrace" argument; turns on verbose logging of inputs and responses.
        /// </summary>
        static bool __trace = false;

        /// <summary>
        /// Order matters here: cached registry values load first, then command-line values
        /// overwrite any of the same name.
        /// </summary>
        static Bits()
        {
            __trace = EldelinCommandLine.Get("bitstrace") != null;

            // Holds the last successful server response as one JSON line, written by _Update.
            var myreg = EldelinRegistry.Get("Core", "bits");
            if (myreg.Exists)
            {
                // A cached value that fails to decode or is not a dictionary is silently ignored,
                // leaving only command-line bits.
                try
                {
                    foreach (var o in (JDictionary) JSON.JsonDecode(myreg.String))
                    {
                        var k = (string) o.Key;
                        var v = o.Value;

                        if (_bits.TryGetValue(k, out var bit))
                            bit.Set(v);
                        else
                            _bits[k] = new Bit(k, v);
                    }
                }
                catch
                { }
            }

            _InjectCommandLineOverrides();

            // Periodic refresh runs only when "bitsupdateinterval" is given, in milliseconds.
            var bitsupdate = EldelinCommandLine.GetInt("bitsupdateinterval");
            if (bitsupdate != null)
            {
                Log.WriteWarning($"Bits updating every {bitsupdate.Value}ms");
                // Captured by the timer closure so a tick starts no new work while the previous
                // Update is still running.
                bool is_bit_still_updating = false;
                CallingThread.Current.AddPeriodicTimer(bitsupdate.Value, 
                    () =>
                    {
                        // The update runs on the thread pool rather than on the timer's calling
                        // thread.
                        Task.Run(
                            async () =>
                            { 
                                if (is_bit_still_updating)
                                    return;
                                is_bit_still_updating = true;
                                await Update();
                                is_bit_still_updating = false;
                            });
                        return false;
                    });
            }
        }
            
        /// <summary>
        /// Applies every "bit:name" argument, passing its text through JSON.JsonDecode before
        /// storing it. Runs at startup and again after each refresh so these values override server
        /// values.
        /// </summary>
        static void _InjectCommandLineOverrides()
        {
            foreach (var arg in EldelinCommandLine.CommandLine)
            {
                if (arg.Key.StartsWith("bit:", StringComparison.Ordinal))
                {
                    // The range slice drops the four-character "bit:" prefix, so "bit:foo" yields
                    // "foo".
                    var k = arg.Key[ "bit:".Length.. ];
                    var val = JSON.JsonDecode(arg.Value);

                    if(__trace)
                        Log.WriteDebug($"BIT {k} {arg.Value.GetType()}/{arg.Value}");

                    if (__trace)
                        Log.WriteDebug($"BIT {k} {val?.GetType()}/{val}, before JsonDecode: {arg.Value.GetType()}/{arg.Value}");

                    if (_bits.TryGetValue(k, out var bit))
                        bit.Set(val);
                    else
                        _bits[k] = new Bit(k, val);

                    // Recording the name keeps a later refresh that lacks it from unsetting it.
                    _commandline_keys.Add(k);
                }
            }
        }
    
        /// <summary>
        /// Affects only later refreshes and does not trigger one; adding the same prefix twice
        /// keeps one entry.
        /// </summary>
        static public void AddRequestPrefix(string s)
        {
            lock(_lock) _requestbits.Add(s);
        }

        /// <summary>
        /// Returns false when the prefix was not registered.
        /// </summary>
        static public bool RemoveRequestPrefix(string s)
        {
            lock(_lock) return _requestbits.Remove(s);
        }

        /// <summary>
        /// A null value removes the key; changes are sent with the next refresh.
        /// </summary>
        static public void SetMyInfo(string key, object? val)
        {
            lock (_lock)
            {
                if (val == null)
                    _ = _myinfo.Remove(key);
                else
                    _myinfo[key] = val;
            }
        }

        /// <summary>
        /// Takes a copy under the lock for logging, with the auth token value replaced by
        /// "&lt;redacted&gt;".
        /// </summary>
        static private JDictionary _MyInfoForLog()
        {
            var copy = new JDictionary();
            lock (_lock)
            {
                foreach (var o in _myinfo)
                    copy[o.Key] = "zalsabex_auth_token".Equals(o.Key) ? "<redacted>" : o.Value;
            }
            return copy;
        }

        /// <summary>
        /// Fetches only when no registry cache exists; otherwise the values loaded by the static
        /// constructor stand.
        /// </summary>
        public static async Task UpdateIfUncached()
        {
            if (!EldelinRegistry.Get("Core", "bits").Exists)
                await Update();
        }

        /// <summary>
        /// The first caller starts _Update and stores its task; callers arriving while it runs
        /// await the same task instead of sending another request.
        /// </summary>
        public async static Task Update()
        {
            Task _task;

            lock (_lock)
            {
                if (_inprogress_update_task != null)
                    _task = _inprogress_update_task;
                else
                    _task = _inprogress_update_task = _Update();
            }

            // Awaited outside the lock, since C# does not allow await inside a lock statement.
            await _task;
        }

        
        /// <summary>
        /// Performs one refresh. Failures of the request or response handling are logged, not
        /// rethrown, and the current bits stay in place.
        /// </summary>
        static async private Task _Update()
        {
            Stopwatch sw = new();
            sw.Start();

            EasyHttp.Params p = new();

            // Default fields are added only when absent, so values given through SetMyInfo take
            // priority. The URL and body are built under the lock from one consistent snapshot.
            lock (_lock)
            {
                if(!_myinfo.ContainsKey("os"))
                    _myinfo["os"] = Base.Utils.OSVersion;
                if(!_myinfo.ContainsKey("platform"))
                    _myinfo["platform"] = Base.Utils.Platform;
                if(!_myinfo.ContainsKey("machineversion"))
                    _myinfo["machineversion"] = Debug.Version.MachineValue;
                if(!_myinfo.ContainsKey("branch"))
                    _myinfo["branch"] = Debug.Version.Branch;
                if(!_myinfo.ContainsKey("appmodifier"))
                    _myinfo["appmodifier"] = Base.Utils.AppNameModifier;
                if(!_myinfo.ContainsKey("appname"))
                    _myinfo["appname"] = Base.Utils.AppName;

                if (__trace)
                    Log.WriteTrace("[bits] querying bits with {0}", _MyInfoForLog().ToString());

                // For example, prefixes "a" and "b" give a path ending "/q/a,b" (in set order);
                // with none registered it ends in "/q/".
                p.Url = "https://config.vendor.example/1/q/" + String.Join(",", _requestbits.ToArray());
                p.Content = EasyHttp.ContentFromJSON(_myinfo);

                // When the auth token is a string, it is also passed as a URL query parameter
                // besides being in the body.
                if (_myinfo.TryGetValue("zalsabex_auth_token", out var token) && token is string stoken)
                    p.UrlQueryString = new Dictionary<string,string> { { "zalsabex_auth_token", stoken } };
            }

            try
            {
                Log.WriteTrace("[bits] myinfo: {0}", _MyInfoForLog().ToOneLine());
                using (var res = await EasyHttp.PostAsync(p))
                {
                    // On any status other than 200, the current bits and the registry cache stay
                    // untouched.
                    if (res.StatusCode != 200)
                    {
                        string msg = await res.GetStringAsync();
                        if (String.IsNullOrEmpty(msg))
                            msg = "<<NULL>>";

                        Debug.WriteWarning("[bits] http request failed updating bits, status code: {0}, message: {1}",
                            res.StatusCode, msg);

                        // Clearing the task lets the next Update retry; otherwise later calls
                        // would keep awaiting this finished task and never fetch again.
                        lock (_lock)
                            _inprogress_update_task = null;

                        return;
                    }

                    var d = await res.GetJDictionaryAsync();

                    lock (_lock)
                    {
                        if (__trace)
                            Log.WriteTrace("bits: {0}", d);

                        // simply store the received bits and reapply the values
                        EldelinRegistry.Get("Core","bits").String = d.ToOneLine();

                        // Existing Bits are updated in place, so holders keep their reference and
                        // Set decides whether Changed fires.
                        foreach (var o in d)
                        {
                            if (_bits.TryGetValue((string) o.Key, out var bit))
                                bit.Set(o.Value);
                            else
                                _bits[(string) o.Key] = new Bit((string) o.Key, o.Value);
                        }

                        // avoid modifying _bits while iterating it
                        foreach (var str in _bits.Keys.ToArray())
                        {
                            // A bit missing from the response and not from the command line is
                            // unset. For example, if "foo" disappears from the response,
                            // Get("foo").IsSet becomes false and its Changed fires.
                            if (!d.ContainsKey(str) && _commandline_keys.Contains(str) == false)
                            {
                                // this bit is not being updated right now, unset it; callers keep their Bit
                                _bits[str].Unset();
                            }
                        }

                        // Reapplied after the server values so a command-line value wins over a
                        // server value of the same name; Set fires nothing when the value is
                        // unchanged.
                        _InjectCommandLineOverrides();
      
                        Log.WriteTrace("[bits] updated bits, in {0}ms", sw.ElapsedMilliseconds);

                        if (__trace)
                            Log.WriteTrace("[bits] received bits {0}", d.ToString());

                        _inprogress_update_task = null;
                    }
                }

            }
            catch (Exception ex)
            {
                // Covers exceptions from the POST, reading the body and applying the result.
                Debug.WriteError("[bits] failed updating bits: {0}", ex);

                lock (_lock)
                    _inprogress_update_task = null;
            }
        }

        /// <summary>
        /// Returns the same Bit instance for a name on every call; an unknown name gets an unset
        /// Bit that a later refresh can fill.
        /// </summary>
        static public Bit Get(string bitname)
        {
            lock (_lock)
            {
                if (_bits.TryGetValue(bitname, out var bit))
                    return bit;
                
                _bits[bitname] = bit = new Bit(bitname);
                return bit;
            }
        }
    }

    /// <summary>
    /// A named value whose holders are told of changes through Changed; only code in this assembly
    /// can set or unset it.
    /// </summary>
    public class Bit
    {
        public override string ToString()
        {
            return $"Bit[name={_name}, value={_value}]";
        }

        private readonly string _name;
        /// <summary>
        /// Kept apart from _value because null is a valid set value: GetString returns null for a
        /// bit set to null but the default for an unset bit.
        /// </summary>
        private bool _isset;
        private object? _value;

        /// <summary>
        /// Holds the Changed handlers; OnChanged invokes each one with this Bit.
        /// </summary>
        private CallingThreadEvent<Action<Bit>> ChangedEvent;

        public event Action<Bit> Changed
        {
            add { ChangedEvent.Add(value); }
            remove { ChangedEvent.Remove(value); }
        }

        /// <summary>
        /// Creates an unset bit with a null value, as Bits.Get does for names not yet known.
        /// </summary>
        internal Bit(string name)
        {
            _name = name;
        }

        internal Bit(string name, object? value)
        {
            _name = name;
            _value = value;
            _isset = true;
        }

        internal void OnChanged()
        {
            ChangedEvent.Invoke((handler) => handler(this));
        }
        
        /// <summary>
        /// Returns without firing Changed when both values are null, or when both have the same
        /// runtime type and ToString text. Setting int 5 over int 5 is a no-op, but double 5.0 over
        /// int 5 counts as a change because the types differ. Setting null on an unset bit also
        /// returns early, so the bit stays unset.
        /// </summary>
        internal void Set(object? o)
        {
            if (o == null && _value == null)
               return;

            if (o != null && _value != null)
                if (o.GetType() == _value.GetType() && o.ToString() == _value.ToString())
                    return;
                
            _value = o;
            _isset = true;
            OnChanged();
        }

        /// <summary>
        /// No-op when already unset, so repeated refreshes that lack the bit fire Changed only
        /// once.
        /// </summary>
        internal void Unset()
        {
            if (_isset == false)
                return;

            _value = null;
            _isset = false;
            OnChanged();
        }

        public string Name
        {
            get { return _name; }
        }

        public bool IsSet
        {
            get { return _isset; }
        }

        // these methods will "patch over" (i.e. not throw) if the bit exists but the type is wrong;
        // if a bit is used for both you'll need to instead use [TryGet]Object first and then cast it to the appropriate type

        public object? GetObject(object? default_value)
        {
            if (_isset == false)
                return default_value;

            return _value;
        }

        /// <summary>
        /// A set bit holding a non-bool value logs a warning and returns the default.
        /// </summary>
        public bool GetBool(bool default_value = false)
        {
            if (_isset == false)
                return default_value;

            if (_value != null && _value is bool b)
                return b;

            Log.WriteWarning($"bit {_name} is not a bool");
            return default_value;
        }

        /// <summary>
        /// Goes through TryGetInt32, so double and float values are truncated toward zero: 2.9
        /// gives 2 and -2.9 gives -2.
        /// </summary>
        public int GetInt(int default_value)
        {
            if (TryGetInt32(out int i) == false)
                i = default_value;
            return i;
        }

        /// <summary>
        /// Goes through TryGetDouble, so int and float values are widened.
        /// </summary>
        public double GetDouble(double default_value)
        {
            if (TryGetDouble(out double d) == false)
                d = default_value;
            return d;
        }
            
        /// <summary>
        /// Unset returns the default; set to null returns null; any other type logs a warning and
        /// returns the default.
        /// </summary>
        public string? GetString(string? default_value)
        {
            if (_isset == false)
                return default_value;

            if (_value == null)
                return null; // for string this is a valid value

            if (_value is string s)
                return s;

            Log.WriteWarning($"bit {_name} is not a string");
            return default_value;
        }

        public JList? GetJList(JList? default_value)
        {
            if (_isset == false)
                return default_value;

            if (_value == null)
                return null; // for JList this is a valid value

            if (_value is JList jl)
                return jl;

            Log.WriteWarning($"bit {_name} is not a JList");
            return default_value;
        }

        public JDictionary? GetJDictionary(JDictionary? default_value)
        {
            if (_isset == false)
                return default_value;

            if (_value == null)
                return null; // for JDictionary this is a valid value

            if (_value is JDictionary jd)
                return jd;

            Log.WriteWarning($"bit {_name} is not a JDictionary");
            return default_value;
        }

        /// <summary>
        /// True for every set bit, including one set to null.
        /// </summary>
        public bool TryGetObject(out object? value)
        {
            value = null;

            if (_isset == false)
                return false;

            value = _value;
            return true;
        }

        /// <summary>
        /// Gives false in value and returns false when the bit is unset or does not hold a bool.
        /// </summary>
        public bool TryGetBool(out bool value)
        {
            value = false;

            if (_isset == false)
                return false;

            if (_value != null && _value is bool b)
            {
                value = b;
                return true;
            }

            Log.WriteWarning($"bit {_name} is not an int");
            return false;
        }

        /// <summary>
        /// Accepts int, double and float, casting the last two; for example, 7.8 gives 7. A null or
        /// other type logs a warning and returns false with value 0.
        /// </summary>
        public bool TryGetInt32(out int value)
        {
            value = 0;

            if (_isset == false)
                return false;
            
            if(_value != null)
            {
                if (_value is int i)
                {
                    value = i;
                    return true;
                }
                else if (_value is double d)
                {
                    value = (int) d;
                    return true;
                }
                else if (_value is float f)
                {
                    value = (int) f;
                    return true;
                }
            }

            Log.WriteWarning($"bit {_name} is not an int");
            return false;
        }

        /// <summary>
        /// Accepts double, float and int; a null or other type logs a warning and returns false
        /// with value 0.0.
        /// </summary>
        public bool TryGetDouble(out double value)
        {
            value = 0.0;
            if (_isset == false)
                return false;

            if (_value != null)
            {
                if (_value is double d)
                {
                    value = d;
                    return true;
                }
                else if (_value is float f)
                {
                    value = f;
                    return true;
                }
                else if (_value is int i)
                {
                    value = i;
                    return true;
                }
            }

            Log.WriteWarning($"bit {_name} is not an double");
            return false;
        }

        /// <summary>
        /// A bit set to null succeeds with a null value; only an unset bit or a non-string value
        /// returns false.
        /// </summary>
        public bool TryGetString(out string? value)
        {
            value = null;
            
            if (_isset == false)
                return false;

            if (_value == null)
            {
                value = null; // for string this is a valid value
                return true; 
            }

            if (_value is string s)
            {
                value = s;
                return true;
            }

            Log.WriteWarning($"bit {_name} is not a string");
            return false;
        }

        public bool TryGetJList(out JList? value)
        {
            value = null;

            if (_isset == false)
                return false;

            if (_value == null)
            {
                value = null; // for JList this is a valid value
                return true;
            }

            if (_value is JList jl)
            {
                value = jl;
                return true;
            }

            Log.WriteWarning($"bit {_name} is not a JList");
            return false;
        }

        public bool TryGetJDictionary(out JDictionary? value)
        {
            value = null;

            if (_isset == false)
                return false;

            if (_value == null)
            {
                value = null; // for JDictionary this is a valid value
                return true;
            }

            if (_value is JDictionary jd)
            {
                value = jd;
                return true;
            }

            Log.WriteWarning($"bit {_name} is not a JDictionary");
            return false;
        }
    }
}
