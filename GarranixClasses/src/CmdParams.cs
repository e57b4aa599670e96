using System;
using System.Collections.Generic;

namespace Garranix.Classes
{
    /// <summary>
    /// Command line options: "/Name:value", "-Name=value", or "/Name" alone.
    /// </summary>
    public class CmdParams
    {
        #region Public Methods
        /// <summary>
        /// Reads the options; arguments that do not start with / or - are skipped.
        /// </summary>
        public CmdParams(string[] args)
        {
            foreach (var arg in args)
            {
                if (arg.Length < 2 || (arg[0] != '/' && arg[0] != '-'))
                {
                    continue;
                }
                // The value starts after the first ':' or '=', so it may hold either itself.
                int iSeparator = arg.IndexOfAny(new[] { ':', '=' });
                if (iSeparator < 0)
                {
                    _options[arg.Substring(1)] = "";
                }
                else
                {
                    _options[arg.Substring(1, iSeparator - 1)] = arg.Substring(iSeparator + 1);
                }
            }
        }

        /// <summary>
        /// The option's value, "" for an option without one, or null when it is not given. Names are case-insensitive.
        /// </summary>
        public string this[string sName] => _options.TryGetValue(sName, out var sValue) ? sValue : null;
        #endregion

        #region Members
        private readonly Dictionary<string, string> _options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        #endregion
    }
}
