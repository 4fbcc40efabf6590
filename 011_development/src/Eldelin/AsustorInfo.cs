/*
 * Reads the NAS serial number, model name and version once, from key=value lines in /etc/nas.conf,
 * and exposes them as read-only static properties. All the work happens in the static constructor,
 * which runs before the first property is read, so the values never change afterward. A key that
 * no line matches leaves its property as an empty string.
 */
using System;
using System.Linq;
using System.IO;

namespace Eldelin
{
    public static class AsustorInfo
    {
        static AsustorInfo()
        {
            _serial = String.Empty;
            _model = String.Empty;
            _version = String.Empty;
            

            // If the file is missing, or a matched line has no '=', the exception escapes the
            // static constructor, and every access to the class then fails with
            // TypeInitializationException.
            using (StreamReader infoFile = new StreamReader("/etc/nas.conf"))
            {
                string line;
                while ((line = infoFile.ReadLine()) != null)
                {
                    // Matching looks for the key anywhere in the line, and the three checks run
                    // independently, so a later matching line overwrites an earlier value.
                    if (line.Contains("SerialNumber"))
                    {
                        _serial = line.Split('=')[1].Trim();
                        _serial = _serial.Trim(new char[] { '"' });                        
                    }
                    if (line.Contains("ModelName"))
                    {
                        // For ModelName = "X", the text after '=' is trimmed to "X" and then to X.
                        _model = line.Split('=')[1].Trim();
                        _model = _model.Trim(new char[] { '"' });
                    }
                    if (line.Contains("Version"))
                    {
                        _version = line.Split('=')[1].Trim();
                        _version = _version.Trim(new char[] { '"' });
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
