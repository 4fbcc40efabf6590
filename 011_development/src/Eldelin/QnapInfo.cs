/*
 * Gathers the NAS serial number, model and version once, in the static constructor, by running
 * three external commands: get_hwsn, getsysinfo model and /sbin/getcfg system version. Each
 * property holds the output of its command. When Utils.RunProcess returns nonzero, the constructor
 * logs a warning and leaves that value as an empty string, and the other commands still run.
 */
using System;

namespace Eldelin
{
    public  static class QnapInfo
    {
        static QnapInfo()
        {
            string output;
            string error;
            if (Utils.RunProcess("get_hwsn", "", out output, out error) != 0)
            {
                Base.Log.WriteWarning("[nasutils] error in get_hwsn: " + error);
                _serial = String.Empty;
            }
            else
            {
                // The output is stored as given, with no trimming or parsing.
                _serial = output;
            }

            if (Utils.RunProcess("getsysinfo", "model", out output) != 0)
            {
                Base.Log.WriteWarning("[nasutils] error in getsysinfo: " + error);
                _model = String.Empty;
            }
            else
            {
                _model = output;
            }

            if (Utils.RunProcess("/sbin/getcfg", "system version", out output) != 0)
            {
                Base.Log.WriteWarning("[nasutils] error in getcfg: " + error);
                _version = String.Empty;
            }
            else
            {
                _version = output;
            }
        }

        private static readonly string _serial;
        public static string Serial
        {
            get { return _serial; }
        }

        private static readonly string _model;
        public static string Model
        {
            get { return _model; }
        }

        private static readonly string _version;
        public static string Version
        {
            get { return _version; }
        }
    }
}
