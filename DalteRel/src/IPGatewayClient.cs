/*
 * Client for an HTTP JSON gateway at a fixed host and port. Every method builds a URL from
 * BasePath, sends it through the shared HttpClient, and blocks on .Result until the response
 * arrives. Calls that carry credentials serialize an AuthRequest or SetOutputRequest with Json.NET
 * and send it as a UTF-8 JSON body. Most calls throw through EnsureSuccessStatusCode on a
 * non-success status. VerifyCredentials turns the status into a bool instead. GetDevices parses
 * the body directly.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Text;

namespace DalteRel {
  public class IPGatewayClient {
    string host;
    int port;
    HttpClient client;

    public IPGatewayClient(string host, int port, HttpClient client) {
      this.host = host;
      this.port = port;
      this.client = client;
    }
    public string BasePath {
      get {
        return "http://" + host + ":" + port;
      }
    }

    public List<Dictionary<string, string>> GetDevices() {
      var response = client.GetAsync(BasePath + "/devices").Result;
      return JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(response.Content.ReadAsStringAsync().Result);
    }

    public string CreatePullpoint(string mac)
    {
        var path = BasePath + "/pullpoints?mac=" + mac;
        // Passing null content posts an empty body, so the MAC travels only in the query string.
        var response = client.PostAsync(path, null).Result;
        response.EnsureSuccessStatusCode();
        // The body is expected to be a JSON string literal, which Json.NET unquotes into the
        // returned id.
        return JsonConvert.DeserializeObject<string>(response.Content.ReadAsStringAsync().Result);
    }

    public Dictionary<string, object> GetEvent(string pullpointId)
    {
        var response = client.GetAsync(BasePath + "/pullpoints/" + pullpointId).Result;
        response.EnsureSuccessStatusCode();
        return JsonConvert.DeserializeObject<Dictionary<string, object>>(response.Content.ReadAsStringAsync().Result);
    }

    public void SetOutputState(string mac, string output, bool state, string user, string password)
    {
      var request = new SetOutputRequest(user, password, state);
      var data = JsonConvert.SerializeObject(request);
      var path = BasePath + "/devices/" + mac + "/output/" + output;
      var response = client.PostAsync(path, new StringContent(data, Encoding.UTF8, "application/json")).Result;
      response.EnsureSuccessStatusCode();
    }

    public void PairDevice(string mac, string user, string password)
    {
      var request = new AuthRequest(user, password);
      var data = JsonConvert.SerializeObject(request);
      var path = BasePath + "/devices/" + mac + "/pair";
      var response = client.PostAsync(path, new StringContent(data, Encoding.UTF8, "application/json")).Result;
      response.EnsureSuccessStatusCode();
    }

    public bool VerifyCredentials(string mac, string user, string password)
    {
      var request = new AuthRequest(user, password);
      var data = JsonConvert.SerializeObject(request);
      var path = BasePath + "/auth/" + mac + "/verify";
      var response = client.PostAsync(path, new StringContent(data, Encoding.UTF8, "application/json")).Result;
      // Only 200 counts as verified; any other status, 204 included, returns false instead of
      // throwing.
      return (response.StatusCode == System.Net.HttpStatusCode.OK);
    }
  }
}
