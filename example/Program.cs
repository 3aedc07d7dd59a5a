// Reads commands from standard input, one a line, and prints what each changed.
using System;

var host = new Host();
for (string line; (line = Console.ReadLine()) != null;)
    foreach (var output in host.Run(line)) Console.WriteLine(output);
