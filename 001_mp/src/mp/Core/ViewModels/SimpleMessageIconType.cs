/*
 * Icon shown beside a simple message: none, tick, warning or cross.
 */
namespace mp.Core.ViewModels
{
    public enum SimpleMessageIconType
    {
        None = 0,
        Tick = 1,
        Warning = 2,
        Cross = 3
    }
}
