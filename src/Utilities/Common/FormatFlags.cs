/*
 * Combinable formatting flags; Default, zero, means no flag is set.
 */
using System;

namespace IBM.Data.Tools.Utilities.Common
{
    [Flags]
    public enum FormatFlags
    {
        Default = 0,
        DefaultLowerCase = 1
    }
}
