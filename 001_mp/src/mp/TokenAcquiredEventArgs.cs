/*
 * Carries an acquired token string in one public field, null until set.
 */
namespace mp
{
    public class TokenAcquiredEventArgs
    {
        public string Token;
    }
}
