// Starts the game: builds the scene, then plays one typed command a line until the game ends.
using System;
using UnityEngine;

Console.WriteLine("Commands: click NAME, back, ring red|green|blue, coin, wait SECONDS, background, quit");
Scene scene = new Scene();
Console.Write(scene.Start());
string line;
while (Engine.running && (line = Console.ReadLine()) != null) {
	Console.WriteLine("> " + line);
	Console.Write(scene.Do(line));
}
if (Engine.running) {
	Console.Write(scene.Do("quit"));
}
