using System;

// Starts the game at the title scene (an optional argument seeds its randomness) and plays one command a
// line from standard input: down X Y, move X Y, up, wait S, click NAME, show.
Host.Start(args.Length > 0 ? int.Parse(args[0]) : null);
for (string line; (line = Console.ReadLine()) != null;) Host.Command(line);
