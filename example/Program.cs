/*
 * For each input line, a lone start, replay or finish clicks that button and "keys seconds" holds
 * keys; anything else is reported, and every other line prints the state.
 */
using System;

SampleScene.Load();
Console.WriteLine(Host.State());
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words is ["start" or "replay" or "finish"])
        Host.Click(words[0]);
    else if (words.Length != 2 || !float.TryParse(words[1], out var seconds) || seconds < 0 || !Host.Press(words[0], seconds))
    {
        Console.WriteLine($"can't read: {line}");
        continue;
    }
    Console.WriteLine(Host.State());
}
