/*
 * Carries a user record to and from the admin service; ToString prints a multi-line summary for
 * console output.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SmartcardInterfaceTool.Admin
{
    public class User
    {
        public string UserName { get; set; }
        /// <summary>
        /// Sent with the rest of the object by AddUserAsync and UpdateUserAsync, since both
        /// serialize the whole User.
        /// </summary>
        public string NewPassword { get; set; }
        public string CustomerID { get; set; }
        public bool Active { get; set; }
        public bool IsSystemUser { get; set; }
        public List<string> Roles { get; set; }
        public string FullName { get; set; }
        public string EmailAddress { get; set; }
        public string Phone { get; set; }
        public string TimeZone { get; set; }
        public bool PasswordChangeRequired { get; set; }

        /// <summary>
        /// Prints one labeled line per field in declaration order, leaving out NewPassword and
        /// PasswordChangeRequired; a null Roles prints as an empty list.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("UserName: {0}", UserName);
            sb.AppendLine();
            sb.AppendFormat("CustomerID: {0}", CustomerID);
            sb.AppendLine();
            sb.AppendFormat("Active: {0}", Active);
            sb.AppendLine();
            sb.AppendFormat("IsSystemUser: {0}", IsSystemUser);
            sb.AppendLine();
            sb.AppendFormat("Roles: {0}", String.Join(", ", Roles ?? new List<string>()));
            sb.AppendLine();
            sb.AppendFormat("FullName: {0}", FullName);
            sb.AppendLine();
            sb.AppendFormat("EmailAddress: {0}", EmailAddress);
            sb.AppendLine();
            sb.AppendFormat("Phone: {0}", Phone);
            sb.AppendLine();
            sb.AppendFormat("TimeZone: {0}", TimeZone);
            sb.AppendLine();

            return sb.ToString();
        }
    }
}
