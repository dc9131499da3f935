/*
 * Carries the email address and the recovery email type of an account recovery request.
 */
namespace RalmeMex
{
    public class AccountRecoveryRequest
    {
        string _email;
        EAccountRecoveryEmailType _type;

        public string email { get => _email; set => _email = value; }
        public EAccountRecoveryEmailType RecoveryEmailType { get => _type; set => _type = value; }
    }
}
