/*
 * Dialog button sets numbered 0 to 3, so default is OK only.
 */
namespace mp.Libs
{
    public enum DialogType
    {
        OK = 0,
        OKCancel = 1,
        YesNo = 2,
        RetryCancel = 3
    }
}
