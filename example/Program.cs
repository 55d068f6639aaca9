// The start: loads App2, has the stand-in device launch its MainLauncher activity, then takes the
// user's actions one a line from standard input and prints the screen after each.
using System;
using System.Reflection;
using Android;

var device = new Device(Assembly.Load("App2"));
Console.Write(device.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    try
    {
        device.Do(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    Console.Write(device.Screen());
}
