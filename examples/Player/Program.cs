// The host's part of the Unity player for this game: it creates the first scene's start object (VH515)
// and runs frames until the game quits or the frame count given on the command line is reached.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        new GameObject("VH515").AddComponent<VH515>();
        for (int i = 0; i < frames && !Player.QuitRequested; i++)
        {
            Player.Frame();
            System.Threading.Thread.Sleep(33);
        }
        Player.Quit();
        Console.WriteLine("Player: ended after " + Player.FrameCount + " frames.");
        return 0;
    }
}
