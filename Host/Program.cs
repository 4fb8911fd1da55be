// Starts the game on the title screen and reads commands, one a line, until the end of the input.
using System;

var host = new Host();
Console.WriteLine(host.Status());
for (string line; (line = Console.ReadLine()) != null;)
    if (line.Trim().Length > 0) Console.WriteLine(host.Run(line));
