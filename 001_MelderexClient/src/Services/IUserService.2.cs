using System.Collections.Generic;
namespace Melderex.Client.Services
{
    public interface IUserService
    {
        string Username { get; set; }
        int UserId { get; set; }
        List<string> Roles { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
    }
}
