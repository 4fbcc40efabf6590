/*
 * Suppresses repeated output of a block of log messages. Between StartSession and EndSession,
 * every Write call is captured in a list instead of being sent on. EndSession forwards the whole
 * batch through the base Logger only when the batch differs from the last one forwarded, or when
 * debug output is enabled. Calls made outside a session go straight to the base Logger. The
 * formatted overloads inherited from Logger call these virtual overrides, so their messages are
 * buffered too.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Eldelin
{
    public class DerepeatingLogger : Logger {

        public DerepeatingLogger(string prefix = null,
                             string debugflag = null,
                             string bit = null,
                             IEnumerable<string> prefixes = null,
                             IEnumerable<string> debugflags = null,
                             IEnumerable<string> bits = null,
                             bool debug = false) 
            : base(prefix, debugflag, bit, prefixes, debugflags, bits, debug) {}

        public void StartSession()
        {
            // Replaces any batch already being collected, so calling StartSession twice drops the
            // entries captured since the first call.
            _current_session = new List<(LogLevel, string, Exception)>();
        }

        public void EndSession()
        {
            // EndSession needs a preceding StartSession: with no open session, new_session is null
            // and SequenceEqual throws. Clearing the field ends the session, so writes made after
            // this point pass straight through to Logger.
            var new_session = _current_session;
            _current_session = null;
            // Tuples compare item by item: the text by value and the Exception by Exception's
            // default reference equality. A batch holding a different exception object therefore
            // counts as different. Example: the batches [Info "a"] then [Info "a"] print once, and
            // a following [Info "b"] prints.
            if (IsDebugEnabled || !(new_session.SequenceEqual(_last_session))) {
                // The batch is stored even in debug mode, so once debug is off, the next identical
                // batch is still suppressed.
                _last_session = new_session;
                foreach (var item in new_session) {
                    var (level, text, ex) = item;
                    switch (level) {
                        case LogLevel.Debug:
                            base.WriteDebug(text);
                            break;
                        case LogLevel.Trace:
                            base.WriteTrace(text);
                            break;
                        case LogLevel.Info:
                            base.WriteInfo(text);
                            break;
                        case LogLevel.Warning:
                            base.WriteWarning(text);
                            break;
                        case LogLevel.Error:
                            base.WriteError(text);
                            break;
                        case LogLevel.Critical:
                            base.WriteCritical(text);
                            break;
                        case LogLevel.Exception:
                            base.WriteException(text, ex);
                            break;
                        // Any other LogLevel value is dropped without output.
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each override captures the level, the text and, for exceptions, the Exception while a
        /// session is open, and otherwise defers to Logger. Captured text has no prefix yet; the
        /// base call adds it when the batch is flushed.
        /// </summary>
        public override void WriteDebug(string s)
        {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Debug, s, null));
            } else {
                base.WriteDebug(s);
            }
        }

        public override void WriteTrace(string s) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Trace, s, null));
            } else {
                base.WriteTrace(s);
            }
        }

        public override void WriteInfo(string s) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Info, s, null));
            } else {
                base.WriteInfo(s);
            }
        }

        public override void WriteWarning(string s) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Warning, s, null));
            } else {
                base.WriteWarning(s);
            }
        }

        public override void WriteError(string s) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Error, s, null));
            } else {
                base.WriteError(s);
            }
        }
        
        public override void WriteCritical(string s) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Critical, s, null));
            } else {
                base.WriteCritical(s);
            }
        }

        public override void WriteException(string s, Exception e) {
            if (_current_session != null) {
                _current_session.Add((LogLevel.Exception, s, e));
            } else {
                base.WriteException(s, e);
            }
        }

        /// <summary>
        /// Null outside a session; a non-null list means writes are being captured.
        /// </summary>
        private List<(LogLevel, string, Exception)> _current_session;
        /// <summary>
        /// Holds the last batch actually forwarded. It starts empty, so an empty first session
        /// equals it and prints nothing.
        /// </summary>
        private List<(LogLevel, string, Exception)> _last_session = new List<(LogLevel, string, Exception)>();

    }
}
