using System;

namespace mp.Controls
{
    /// <summary>
    /// Arguments of a ScaleImageEvent. The event carries no data of its own.
    /// </summary>
    public class ScaleImageEventArgs : EventArgs
    {
    }
}
