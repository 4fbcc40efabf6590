using System;
using Base;

namespace Zalsabex.Exceptions
{
    public class ExceptionInfo
    {
        public String Source { get; private set; }
        public Eldelin.Version Version { get; private set; }
        public string ExceptionType { get; private set; }
        public string Description { get; private set; }
        public string SystemInfo { get; private set; }

        public ExceptionInfo(String source, Eldelin.Version vers, string extype, string desc, string sysinfo)
        {
            ExceptionType = extype;
            Description = desc;
            Version = vers;
            Source = source;
            SystemInfo = sysinfo;
        }

        /// <summary>
        /// Source, version and system info come from Eldelin.Debug and ExceptionUtils. The type and
        /// description are each guarded, so an instance is still built when describing the
        /// exception fails.
        /// </summary>
        public ExceptionInfo(Exception objException, string prefix = null)
        {
            Source = Eldelin.Debug.Source;
            Version = Eldelin.Debug.Version;
            SystemInfo = ExceptionUtils.SysInfoToString();
            try
            {
                // A null exception throws here and takes the placeholder type below.
                this.ExceptionType = objException.GetType().FullName;
            }
            catch
            {
                this.ExceptionType = "UNKNOWN EXCEPTION TYPE";
            }

            try
            {
                this.Description = ExceptionUtils.ExceptionToString("", objException, prefix);
            }
            catch (Exception e)
            {
                // The formatting failure itself becomes the description, showing why the original
                // could not be rendered.
                this.Description = "Error while generating exception string:\n" + e.ToString();
            }
        }

        public override String ToString()
        {
            return SystemInfo + "\n" + Description;
        }
    }
}
