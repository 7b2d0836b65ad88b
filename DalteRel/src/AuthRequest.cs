/*
 * Login and password pair that Json.NET serializes as a request body.
 */
namespace DalteRel {
  public class AuthRequest {
    public AuthRequest(string login, string password) {
      Login = login;
      Password = password;
    }
    public string Login { get; private set; }
    public string Password { get; private set; }
  }
}
