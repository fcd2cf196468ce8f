/*
 * Holds the reply to a login request as parsed by AdminClient, plus the fixed failure value it
 * returns when the server rejects the credentials.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SmartcardInterfaceTool.Admin
{
    public class AuthResult
    {
        public bool Authorized { get; set; }
        public string UserName { get; set; }
        public string CustomerID { get; set; }
        public string CustomerName { get; set; }
        public bool IsSystemUser { get; set; }
        public List<string> Roles { get; set; }
        public string FullName { get; set; }
        public string TimeZone { get; set; }
        public bool PasswordChangeRequired { get; set; }

        /// <summary>
        /// Builds a new instance on each read, so a caller that changes the returned object does
        /// not affect later NotAuthorized results; every other property keeps its default of null
        /// or false.
        /// </summary>
        public static AuthResult NotAuthorized
        {
            get
            {
                return new AuthResult() { Authorized = false };
            }
        }

        /// <summary>
        /// Prints one labeled line per property, each ended by a newline; a null Roles prints as an
        /// empty list, and Roles ["Admin", "User"] prints as Roles: Admin, User.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Authorized: {0}", Authorized);
            sb.AppendLine();
            sb.AppendFormat("UserName: {0}", UserName);
            sb.AppendLine();
            sb.AppendFormat("CustomerID: {0}", CustomerID);
            sb.AppendLine();
            sb.AppendFormat("CustomerName: {0}", CustomerName);
            sb.AppendLine();
            sb.AppendFormat("IsSystemUser: {0}", IsSystemUser);
            sb.AppendLine();
            sb.AppendFormat("Roles: {0}", String.Join(", ", Roles ?? new List<string>()));
            sb.AppendLine();
            sb.AppendFormat("FullName: {0}", FullName);
            sb.AppendLine();
            sb.AppendFormat("TimeZone: {0}", TimeZone);
            sb.AppendLine();
            sb.AppendFormat("PasswordChangeRequired: {0}", PasswordChangeRequired);
            sb.AppendLine();

            return sb.ToString();
        }
    }
}
