/*
 * Lets internal types share one settable Brush named ActualFill.
 */
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
    internal interface IActualFill
    {
        Brush ActualFill { get; set; }
    }
}
