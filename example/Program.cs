// Does the recording server's part: dotnet run --project example -- <gateway ip> <gateway port> <user> <password>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using DalteRel;
using IPADriver;
using VideoOS.Platform.DriverFramework;
using VideoOS.Platform.DriverFramework.Definitions;
using VideoOS.Platform.DriverFramework.Exceptions;

// Fewer than four arguments throws IndexOutOfRangeException here, before anything is contacted.
string ip = args[0], port = args[1], user = args[2];
// The driver takes the password as a SecureString; a NetworkCredential with an empty user name
// converts the plain argument to one.
var password = new NetworkCredential("", args[3]).SecurePassword;

// Asks the gateway for its units directly, without the driver; each unit comes back as string
// pairs such as its "mac".
var units = new IPGatewayClient(ip, int.Parse(port), new HttpClient()).GetDevices();
foreach (var unit in units)
    Console.WriteLine("Unit: " + string.Join(", ", unit.Select(pair => pair.Key + " " + pair.Value)));

var definition = new IPADriverDriverDefinition();
var info = definition.DriverInfo;
Console.WriteLine($"Driver: {info.Name} {info.Version} by {info.Manufacturer}, id {info.Id}, product {info.SupportedProducts.Single().Name}");

var containers = new List<Container>();
try
{
    foreach (var unit in units)
    {
        var container = definition.AddHardware(new Uri($"http://{ip}-{unit["mac"]}:{port}/"), user, password);
        containers.Add(container);
        var devices = container.ConfigurationManager.GetDevices();
        // The handler resolves the device id against this unit's own device list and the event
        // Guid against EventId's static fields by reflection; Single throws if either matches
        // nothing.
        container.EventManager.EventRaised += (deviceId, eventId) => Console.WriteLine(
            $"Event: {unit["mac"]} {devices.Single(device => device.DeviceId == deviceId).DisplayName} "
            + typeof(EventId).GetFields().Single(field => eventId.Equals(field.GetValue(null))).Name);

        var product = container.ConfigurationManager.GetProductInformation();
        Console.WriteLine($"Product: {product.ProductName} ({product.ProductId}) {product.ProductVersion}, MAC {product.MacAddress}, "
            + $"serial {product.SerialNumber}, {product.HardwareName}, {product.Firmware} {product.FirmwareVersion}");
        foreach (var device in devices)
            Console.WriteLine($"Device: {device.DisplayName} ({device.GetType().Name}) {device.DeviceId}");

        // Output 1 is switched on and its state read back, while output 2 gets a pulse of 1000 ms.
        container.OutputManager.ActivateOutput(Constants.Output1Id.ToString());
        Console.WriteLine("Output 1 activated: " + container.OutputManager.IsActivated(Constants.Output1Id.ToString()));
        container.OutputManager.TriggerOutput(Constants.Output2Id.ToString(), 1000);
    }
}
catch (ConnectionLostException e)
{
    // Only a lost connection is handled, with exit code 1; any other exception ends the program
    // unhandled.
    Console.WriteLine("Connection lost: " + e.Message);
    return 1;
}

Console.WriteLine("Input events print here; press Enter to end.");
Console.ReadLine();
// Reached only after Enter, so input events keep printing until then.
foreach (var container in containers)
    container.ConnectionManager.Close();
return 0;
