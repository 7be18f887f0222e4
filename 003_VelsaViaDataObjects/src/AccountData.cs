/*
 * Mutable property bag describing one account: contact details, a nested address, login flags and
 * a stored password hash with its salt.
 */
using System;

namespace VelsaVia.DataObjects
{
    public class AccountData
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Nullable, so an account may carry no open time.
        /// </summary>
        public DateTime? OpenTime { get; set; }

        public string Email { get; set; }
        
        public string Phone { get; set; }

        public int FrontFacingId { get; set; }

        public AddressData Address { get; set; }

        public bool EmailConfirmed { get; set; }

        public string PasswordHash { get; set; }

        public string PasswordHashSalt { get; set; }

        public bool RememberLogin { get; set; }

        public string StripeAccountToken { get; set; }
    }
}
