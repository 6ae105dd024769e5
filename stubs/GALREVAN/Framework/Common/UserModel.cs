// Stand-in for the maker's framework: the caller of a request.
using System;

namespace GALREVAN.Framework.Common
{
    public class UserModel
    {
        public Guid UserId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
