// The example's start: plays the engine's part for the game in src/. Reads the commands of the
// README from standard input until quit, the end of input or the game's own exit.
using System;

var session = new Session(args.Length > 0 ? args[0] : "Data");
string line;
while ((line = Console.ReadLine()) != null && session.Run(line))
{
}
