using System;
using UnityEngine;

/// <summary>
/// The example host: builds the scene, runs the player loop and reads one player action a line
/// from standard input (see README).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        PlayerLoop.Install();
        GameNarrator.MessageAdded += message => Console.WriteLine("[" + message.Author + "] " + message.Text);

        GameScene scene = GameScene.Build();
        PlayerHost host = new PlayerHost(scene, Console.Out);
        host.RunToRest();

        string line;

        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            host.Execute(line);
        }
    }
}
