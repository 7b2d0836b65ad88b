/*
 * Copies a SecureString's contents into an ordinary string through NetworkCredential.
 */
using System.Security;
using System.Net;

namespace DalteRel {
  public static class SecureStringExtensions {
    public static string ToRawString(this SecureString value) {
      return new NetworkCredential(string.Empty, value).Password;
    }
  }
}
