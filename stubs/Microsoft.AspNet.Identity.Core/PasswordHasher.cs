// Stands in for Microsoft.AspNet.Identity's IPasswordHasher / PasswordHasher /
// PasswordVerificationResult (package Microsoft.AspNet.Identity.Core, not served by any registry).
// A stored hash is base64 of: a format byte 0, a 16-byte random salt, then the 32-byte
// PBKDF2 (HMAC-SHA1, 1000 iterations) of the password with that salt.
using System;
using System.Security.Cryptography;

namespace Microsoft.AspNet.Identity
{
    public enum PasswordVerificationResult
    {
        Failed = 0,
        Success = 1,
        SuccessRehashNeeded = 2
    }

    public interface IPasswordHasher
    {
        string HashPassword(string password);

        PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword);
    }

    public class PasswordHasher : IPasswordHasher
    {
        private const int SaltSize = 16;
        private const int SubkeySize = 32;
        private const int Iterations = 1000;

        public virtual string HashPassword(string password)
        {
            if (password == null)
                throw new ArgumentNullException(nameof(password));

            var stored = new byte[1 + SaltSize + SubkeySize];
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, SaltSize, Iterations))
            {
                Buffer.BlockCopy(pbkdf2.Salt, 0, stored, 1, SaltSize);
                Buffer.BlockCopy(pbkdf2.GetBytes(SubkeySize), 0, stored, 1 + SaltSize, SubkeySize);
            }
            return Convert.ToBase64String(stored);
        }

        public virtual PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword)
        {
            if (hashedPassword == null || providedPassword == null)
                return PasswordVerificationResult.Failed;

            byte[] stored;
            try
            {
                stored = Convert.FromBase64String(hashedPassword);
            }
            catch (FormatException)
            {
                return PasswordVerificationResult.Failed;
            }
            if (stored.Length != 1 + SaltSize + SubkeySize || stored[0] != 0)
                return PasswordVerificationResult.Failed;

            var salt = new byte[SaltSize];
            Buffer.BlockCopy(stored, 1, salt, 0, SaltSize);
            byte[] actual;
            using (var pbkdf2 = new Rfc2898DeriveBytes(providedPassword, salt, Iterations))
                actual = pbkdf2.GetBytes(SubkeySize);

            int diff = 0;
            for (int i = 0; i < SubkeySize; i++)
                diff |= actual[i] ^ stored[1 + SaltSize + i];
            return diff == 0 ? PasswordVerificationResult.Success : PasswordVerificationResult.Failed;
        }
    }
}
