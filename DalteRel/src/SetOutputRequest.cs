/*
 * JSON body for the output call: the credentials plus the desired boolean state.
 */
namespace DalteRel {
  public class SetOutputRequest {
    public SetOutputRequest(string login, string password, bool state) {
      Login = login;
      Password = password;
      State = state;
    }
    public bool State { get; set; }
    public string Login { get; private set; }
    public string Password { get; private set; }
  }
}
