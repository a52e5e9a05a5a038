using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using PlaceValueChallenge;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game in the test process as a person would: the launcher starts Activity1, frames run
/// with chosen elapsed times, taps reach the touchscreen stand-in as SDL mouse events, and the name is
/// read from standard input. MonoGame keeps to the thread that first used it, so every game is played
/// on one thread.
/// </summary>
sealed class Player : IDisposable
{
    static readonly BlockingCollection<Action> plays = new BlockingCollection<Action>();

    static Player()
    {
        new Thread(() => { foreach (Action play in plays.GetConsumingEnumerable()) play(); }) { IsBackground = true }.Start();
    }

    public static void Play(Action<Player> test, string scores = null, string input = "")
    {
        ExceptionDispatchInfo failure = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            plays.Add(() =>
            {
                try
                {
                    using (Player player = new Player(scores, input))
                        test(player);
                }
                catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            done.Wait();
        }
        failure?.Throw();
    }

    [DllImport("libSDL2-2.0.so.0")]
    static extern int SDL_Init(uint flags);

    [DllImport("libSDL2-2.0.so.0")]
    static extern int SDL_PushEvent(byte[] sdlEvent);

    const uint InitEvents = 0x4000, Quit = 0x100, MouseButtonDown = 0x401, MouseButtonUp = 0x402;

    public static string ScoresFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "highScores.txt");

    public readonly Game1 Game;
    public readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;
    GameTime time = new GameTime();

    Player(string scores, string input)
    {
        // The scores live in the home folder, whatever the working directory.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory().FullName);
        if (scores != null)
            File.WriteAllText(ScoresFile, scores);
        Console.SetOut(Output);
        Console.SetIn(new StringReader(input));
        // The window is closed as soon as the game has started, so that Run returns, the launcher goes
        // on through the lifecycle and the test plays the frames itself.
        SDL_Init(InitEvents);
        Push(Quit, 0, 0);
        Game = Get<Game1>(Android.App.Activity.Launch(), "game");
    }

    // Desktop MonoGame can't start a game again once one is disposed, nor once one is finalized, so
    // every game is kept.
    static readonly List<Game1> games = new List<Game1>();

    public void Dispose()
    {
        games.Add(Game);
        Console.SetOut(console);
    }

    /// <summary>Updates the game by frames of 1/30 s over the given seconds, then draws it.</summary>
    public void Wait(double seconds)
    {
        for (double left = seconds; left > 1e-9; left -= 1 / 30.0)
            Frame(Math.Min(left, 1 / 30.0), false);
        Frame(0);
    }

    public void Frame(double seconds, bool draw = true)
    {
        time = new GameTime(time.TotalGameTime + TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(seconds));
        Call(Game, "DoUpdate", time);
        if (draw)
            Call(Game, "DoDraw", time);
    }

    /// <summary>A tap at a point of the screen; hit returns the point to release at after the press.</summary>
    public void Tap(Func<Point> hit)
    {
        Point at = hit();
        Push(MouseButtonDown, at.X, at.Y);
        Frame(1 / 30.0);
        at = hit();
        Push(MouseButtonUp, at.X, at.Y);
        Frame(1 / 30.0);
    }

    /// <summary>A tap on a point of the game's 1024x768 layout.</summary>
    public void Tap(float x, float y) => Tap(() => Screen(x, y));

    public Point Screen(float x, float y)
    {
        Vector2 scale = Game.scale;
        return new Point((int)(x * scale.X), (int)(y * scale.Y));
    }

    /// <summary>Updates frame by frame until the condition holds, for at most five seconds.</summary>
    public void Until(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            Frame(1 / 30.0, false);
            Thread.Sleep(10);
        }
        Assert.True(condition());
    }

    public string State => Get<object>(Game, "state").ToString();

    public T Get<T>(string field) => Get<T>(Game, field);

    public void Set(string field, object value) => Field(Game, field).SetValue(Game, value);

    public static T Get<T>(object owner, string field) => (T)Field(owner, field).GetValue(owner);

    public static object Call(object owner, string method, params object[] arguments) =>
        owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, arguments);

    static FieldInfo Field(object owner, string field) =>
        owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

    // An SDL_MouseButtonEvent: type, then the button at 16, its state at 17, x and y at 20 and 24.
    static void Push(uint type, int x, int y)
    {
        byte[] sdlEvent = new byte[56];
        BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
        sdlEvent[16] = 1;
        sdlEvent[17] = (byte)(type == MouseButtonDown ? 1 : 0);
        BitConverter.GetBytes(x).CopyTo(sdlEvent, 20);
        BitConverter.GetBytes(y).CopyTo(sdlEvent, 24);
        SDL_PushEvent(sdlEvent);
    }
}
