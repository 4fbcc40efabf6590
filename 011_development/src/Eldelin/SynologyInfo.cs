/*
 * Collects the NAS serial number, model and version once, in the static constructor, from three
 * sources: the kernel.syno_serial entry in the output of sysctl -a, the upnpmodelname line in
 * /etc/synoinfo.conf and the productversion line in /etc/VERSION. Each value starts as an empty
 * string and stays empty if no line matches. Each loop breaks at its first matching line, so the
 * first match wins. The properties only return what the constructor stored.
 */
using System;
using System.Linq;
using System.IO;

namespace Eldelin
{
    public  static class SynologyInfo
    {
        static SynologyInfo()
        {
            
            string output;
            string error;
	        if( Utils.RunProcess ("sysctl", "-a", out output, out error) != 0) {
		        Base.Log.WriteWarning ("[nasutils] error in sysctl: " + error);
                
	        }
            _serial = String.Empty;
            foreach (var line in output.Split('\n'))
            {
                if (line.Contains("kernel.syno_serial"))
                {
                    // The output is split on newlines. For a line such as kernel.syno_serial = X,
                    // the part after the first '=' is trimmed to X; unlike the two file values,
                    // quotes are not stripped.
                    _serial = line.Split('=')[1].Trim();
                    break;
                }
            }
            _model = String.Empty;
            using (StreamReader infoFile = new StreamReader("/etc/synoinfo.conf"))
            {
                string line;
                while ((line = infoFile.ReadLine()) != null)
                {
                    if (line.Contains("upnpmodelname"))
                    {
                        _model = line.Split('=')[1].Trim();
                        // Surrounding double quotes are removed, so a value written as "DS"
                        // becomes DS.
                        _model = _model.Trim(new char[] {'"'});
                        break;
                    }
                }
            }
            _version = String.Empty;
            using (StreamReader infoFile = new StreamReader("/etc/VERSION"))
            {
                string line;
                while ((line = infoFile.ReadLine()) != null)
                {
                    if (line.Contains("productversion"))
                    {
                        _version = line.Split('=')[1].Trim();
                        _version = _version.Trim(new char[] { '"' });
                        break;
                    }
                }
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
