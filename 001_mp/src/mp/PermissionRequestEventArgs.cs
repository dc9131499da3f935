/*
 * Carries a permission request's id, permission name and result as public fields.
 */
namespace mp
{
    public class PermissionRequestEventArgs
    {
        public int RequestId;
        public string Permission;
        public PermissionResult Result;
    }
}
