using System;
using UnityEngine;

/// <summary>
/// The start: loads the menu, then plays the commands read from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Commands commands = new Commands();
        try
        {
            Application.LoadLevel(Scenes.Menu);
            Host.RunFrame();
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
        }
        string line;
        while ((line = Console.ReadLine()) != null && commands.Execute(line))
        {
        }
    }
}
