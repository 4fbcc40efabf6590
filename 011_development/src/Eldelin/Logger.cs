/*
 * Sends log messages to Base.Log with a bracketed prefix and raises the Message event for each
 * one, so subscribers can observe everything written. Debug messages reach Base.Log only while
 * IsDebugEnabled holds, which depends on bits from Eldelin.Bits, on debug flags present on the
 * command line and on the debug argument. All other levels are always written. WithPrefix, WithBit
 * and WithDebugFlag build child loggers with extended settings, and each child's events are
 * forwarded to this logger's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Eldelin;

namespace Eldelin
{
    public class Logger
    {
        public Logger(string prefix             = null,
                      string debugflag          = null,
                      string bit                = null,
                      IEnumerable<string> prefixes = null,
                      IEnumerable<string> debugflags = null,
                      IEnumerable<string> bits = null,
                      bool debug = false)
        {
            // Each singular argument excludes its plural form, and passing both throws
            // ArgumentException. Example: prefixes {"a", "b"} give the prefix "[a] [b] ".
            if (prefix != null && prefixes != null) {
                throw new ArgumentException("providing prefix and prefixes is not allowed");
            }
            if (prefix != null) {
                _prefix = "[" + prefix + "] ";
            }
            if (prefixes != null) {
                _prefix = String.Join(" ", prefixes.Select(x => "[" + x + "]")) + " ";
            }
                
            if (bit != null && bits != null) {
                throw new ArgumentException("providing bit and bits is not allowed");
            }
            if (bit != null) {
                _bits = new Bit[] { Eldelin.Bits.Get(bit) };
            } 
            if (bits != null) {
                _bits = bits.Select(x => Eldelin.Bits.Get(x)).ToArray();
            } 

            if (debugflag != null && debugflags != null) {
                throw new ArgumentException("providing debugflag and debugflags is not allowed");
            }
            // A debug flag counts as set when the command line holds that name with any value,
            // even "0"; only presence is tested.
            if (debugflag != null && EldelinCommandLine.Get(debugflag) != null) {
                _debugflag = true;
            }
            if (debugflags != null) {
                _debugflag = debugflags.Any(x => EldelinCommandLine.Get(x) != null);
            }

            // debug = true turns debug output on regardless of flags.
            if (debug) {
                _debugflag = true;
            }
        }

        /// <summary>
        /// Takes the already-built prefix string and bit array as given, adding no brackets and
        /// doing no lookups.
        /// </summary>
        private Logger(string prefix, Bit[] bits, bool debugflag)
        {
            _prefix    = prefix;
            _bits      = bits;
            _debugflag = debugflag;
        }

        public Logger WithPrefix(string prefix)
        {
            // The child's prefix follows this one, e.g. "[a] " then "[b] " gives "[a] [b] ". The
            // child's messages reach this logger's subscribers only through OnMessage, so Base.Log
            // receives each message once.
            var b = new Logger(_prefix + "[" + prefix + "] ", _bits, _debugflag);
            b.Message += (ll, msg, e) => { OnMessage(ll, msg, e); };
            return b;
        }

        public Logger WithBit(string bit)
        {
            // Bits accumulate: the child gets a fresh array holding every bit of this logger plus
            // the new one.
            var b = new Logger(_prefix, (_bits ?? new Bit[0]).Concat(new[] { Eldelin.Bits.Get(bit) }).ToArray(), _debugflag);
            b.Message += (ll, msg, e) => { OnMessage(ll, msg, e); };
            return b;
        }

        public Logger WithDebugFlag(string debugflag)
        {
            // A child can only gain debug output; an already-set flag stays set.
            var b = new Logger(_prefix, _bits, _debugflag || EldelinCommandLine.Get(debugflag) != null);
            b.Message += (ll, msg, e) => { OnMessage(ll, msg, e); };
            return b;
        }

        public bool IsDebugEnabled {
            get
            {
                if (_bits != null) {
                    // GetBool is called on each bit every time this property is read, that is, on
                    // every debug message.
                    return _bits.Any(x => x.GetBool()) || _debugflag;
                } else {
                    return _debugflag;
                }
            }
        }

        public event Action<LogLevel, string, Exception> Message;
        private void OnMessage(LogLevel l, string msg, Exception e = null) => Message?.Invoke(l, msg, e);

        /// <summary>
        /// These overloads build the text with string.Format and then call the virtual
        /// single-argument methods, so subclasses that override those also see formatted messages.
        /// </summary>
        public void WriteDebug(string s, params object[] args)      => WriteDebug(string.Format(s, args));
        public void WriteTrace(string s, params object[] args)      => WriteTrace(string.Format(s, args));
        public void WriteInfo(string s, params object[] args)       => WriteInfo(string.Format(s, args));
        public void WriteWarning(string s, params object[] args)    => WriteWarning(string.Format(s, args));
        public void WriteError(string s, params object[] args)      => WriteError(string.Format(s, args));
        public void WriteCritical(string s, params object[] args)   => WriteCritical(string.Format(s, args));

        public virtual void WriteDebug(string s)   {
            if (IsDebugEnabled) {
                Base.Log.WriteDebug(_prefix + s);
            }
            // The event fires for debug messages even when they are not written to Base.Log.
            OnMessage(LogLevel.Debug, _prefix + s);
        }
        public virtual void WriteTrace(string s)   {
            Base.Log.WriteTrace(_prefix + s);
            OnMessage(LogLevel.Trace, _prefix + s);
        }
        public virtual void WriteInfo(string s)    {
            Base.Log.WriteInfo(_prefix + s);
            OnMessage(LogLevel.Info, _prefix + s);
        }
        public virtual void WriteWarning(string s) {
            Base.Log.WriteWarning(_prefix + s);
            OnMessage(LogLevel.Warning, _prefix + s);
        }
        public virtual void WriteError(string s)   {
            Base.Log.WriteError(_prefix + s);
            OnMessage(LogLevel.Error, _prefix + s);
        }
        public virtual void WriteCritical(string s){
            Base.Log.WriteCritical(_prefix + s);
            OnMessage(LogLevel.Critical, _prefix + s);
        }
        public virtual void WriteException(string s, Exception e){
            Base.Log.WriteException(_prefix + s, e);
            OnMessage(LogLevel.Exception, _prefix + s, e);
        }
        /// <summary>
        /// Null when no prefix was given; string concatenation treats null as empty, so messages
        /// then pass unchanged.
        /// </summary>
        private string _prefix;

        private Bit[]   _bits;
        private bool _debugflag;
    }
}
