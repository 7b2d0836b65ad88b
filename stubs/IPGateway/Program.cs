// Stand-in for the IP gateway: dotnet run --project stubs/IPGateway -- <port> <user> <password> <mac>...
using System;
using System.Linq;
using System.Threading;

var gateway = new IPGateway.Gateway(int.Parse(args[0]), args[1], args[2], args.Skip(3));
gateway.Start();
Console.WriteLine("IP gateway stand-in listening on " + gateway.Address);
Thread.Sleep(Timeout.Infinite);
