using System;

// Reads the player's commands, one a line, and prints the screen after each.
Host host = new Host();
Console.Write(host.Screen());
for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";) {
	string answer = host.Command(line);
	if (answer != "") {
		Console.WriteLine(answer);
	}
	Console.Write(host.Screen());
}
