/*
 * Permission outcomes numbered 0 to 2, so default(PermissionResult) is Granted.
 */
namespace mp
{
    public enum PermissionResult
    {
        Granted = 0,
        Pending = 1,
        Denied = 2
    }
}
