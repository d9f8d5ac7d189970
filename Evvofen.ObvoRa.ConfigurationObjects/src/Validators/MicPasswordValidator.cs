/*
 * Validates a MicPassword: the password must be four characters that parse as an Int32, a
 * MicTemplate528 must be set, and no other entry in the parent system's MicPasswordList may hold
 * the same password.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class MicPasswordValidator
    {
        public static ValidationResult ValidatePassword(MicPassword p)
        {
            if (p.Password == null)
            {
                return new ValidationResult(Resources.ApplicationStrings.errBadPassword);

            }
            else if (p.Password.Length != 4)
            {
                return new ValidationResult(Resources.ApplicationStrings.errBadPassword);
            }
            else
            {
                int n;
                if (!Int32.TryParse(p.Password, out n))
                {
                    return new ValidationResult(Resources.ApplicationStrings.errBadPassword);
                }
                else if (p.MicTemplate528 == null)
                {
                    return new ValidationResult(Resources.ApplicationStrings.errNoTemplate);
                }

                if (p.ParentSystem.MicPasswordList != null)
                {
                    // Entries are skipped by reference, so p itself may be in the list; a second
                    // object holding the same string, such as two entries both set to "1234", is
                    // rejected.
                    foreach (var xP in p.ParentSystem.MicPasswordList)
                    {
                        if (p != xP)
                        {
                            if (p.Password == xP.Password)
                            {
                                return new ValidationResult(Resources.ApplicationStrings.errUniquePassword);
                            }
                        }
                    }
                }

            }

            return ValidationResult.Success;
        }
    }
}
