using System;
using LANTALIA = ZeusApi.LANTALIA;

namespace ZeusApi
{
    /// <summary>
    /// Public member model; Password is never filled from the server and is only used when adding
    /// or updating.
    /// </summary>
    public class Member
    {
        public Member()
        {
        }

        /// <summary>
        /// Maps server field names, for example EmailAddress to Email and OrgAdmin to
        /// Administrator.
        /// </summary>
        internal Member(LANTALIA.Member lantaliaMember)
        {
            FirstName = lantaliaMember.FirstName;
            LastName = lantaliaMember.LastName;
            ShortName = lantaliaMember.ShortName;
            Email = lantaliaMember.EmailAddress;
            MemberId = lantaliaMember.MemberId;
            Enabled = lantaliaMember.LoginEnabled;
            Administrator = lantaliaMember.OrgAdmin;
            OrganizationId = lantaliaMember.OrgId;
            OrganizationShortName = lantaliaMember.OrgShortName;
            LastLoginTime = lantaliaMember.LastLoginTime;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ShortName { get; set; }
        public string Password { get; set; }
        public string MemberId { get; set; }
        public string Email { get; set; }
        public bool Enabled { get; set; }
        public bool Administrator { get; set; }
        public string OrganizationId { get; set; }
        public string OrganizationShortName { get; set; }
        public DateTime? LastLoginTime { get; set; }
    }
}
