/*
 * Drives the whole game through Player, which starts it with the scores file given after the
 * lambda and any typed input, advances frames, taps layout points and reads private fields by
 * name. Every test starts on the title menu. StartGame and PlayToTheHighScores chain the waits and
 * taps that reach later states, so the high-score and credits tests first play a full easy game.
 * Assertions check the state name and fields, and in one case the back buffer's pixels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using PlaceValueChallenge;
using Xunit;

/// <summary>One test for each thing the game does, played through the launcher and Activity1.</summary>
public class GameTests
{
    // The difficulty buttons' centres in layout space, by index: 3 sits between 0 and 1 on screen.
    static readonly Vector2[] Buttons = { new Vector2(540, 275), new Vector2(560, 422), new Vector2(560, 484), new Vector2(545, 355) };

    static void StartGame(Player player, int button)
    {
        // The 1.1 s wait lets the menu timer run out first, because a tap before that is ignored,
        // as the menu test checks.
        player.Wait(1.1);
        player.Tap(Buttons[button].X, Buttons[button].Y);
    }

    // Plays the easiest game to its end and waits until the high scores are saved.
    static void PlayToTheHighScores(Player player)
    {
        StartGame(player, 0);
        // 121 s covers the 120 s a game lasts, the stateTime set on start. Until then keeps
        // advancing frames until the scores flag turns true, because reaching HighScores alone
        // does not show that the file was written.
        player.Wait(121);
        player.Until(() => player.Get<bool>("scoresUpdated"));
    }

    [Fact]
    public void Start_ShowsTheTitleMenuAtTheDisplaySizeWithScoresAndMusic()
    {
        Player.Play(player =>
        {
            Assert.Equal("Menu", player.State);
            // A 1280 by 800 display over a 1024 by 768 layout gives 1280/1024 = 1.25 across and
            // 800/768 down.
            Assert.Equal(new Vector2(1.25f, 800 / 768f), player.Game.scale);
            // Ann comes from the one-line scores file passed after the lambda.
            Assert.Equal("Ann", player.Get<List<HighScore>>("highScores")[0].Name());
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // While the menu timer runs, the white buttons are drawn on the grey title. What is read
            // back is the frame before the last, so two are drawn.
            player.Frame(0);
            player.Frame(0);
            GraphicsDevice device = player.Game.GraphicsDevice;
            Assert.Equal(new Point(1280, 800), new Point(device.PresentationParameters.BackBufferWidth, device.PresentationParameters.BackBufferHeight));
            Color[] pixels = new Color[1280 * 800];
            device.GetBackBufferData(pixels);
            // Screen maps a layout point through that scale, so the button centre is checked at
            // its display pixel, while (10, 10) lies on the grey background.
            Point button = player.Screen(Buttons[0].X, Buttons[0].Y);
            Assert.Equal(Color.White, pixels[button.Y * 1280 + button.X]);
            Assert.Equal(new Color(128, 128, 128), pixels[10 * 1280 + 10]);
        }, "Ann~50\n");
    }

    [Fact]
    public void Menu_TapAfterTheTimerStartsAGameAtThatButtonsDifficulty()
    {
        Player.Play(player =>
        {
            // Tapped at once, before the timer ends, the button does nothing.
            player.Tap(Buttons[3].X, Buttons[3].Y);
            Assert.Equal("Menu", player.State);

            StartGame(player, 3);
            Assert.Equal("Playing", player.State);
            // Button 3, second from the top on screen, gives speed 25 and five places, and every
            // difficulty starts with 120 s on the clock.
            Assert.Equal(25, player.Get<int>("gameSpeed"));
            Assert.Equal(5, player.Get<int>("maxPlaces"));
            Assert.Equal(120f, player.Get<float>("stateTime"));
        });
    }

    [Fact]
    public void Play_MatchingTapScoresTenWrongTapCostsTenAndTimeOutEndsTheGame()
    {
        Player.Play(player =>
        {
            StartGame(player, 0);
            foreach (bool matching in new[] { true, false })
            {
                Number number = null;
                // 3600 frames of 1/30 s span the whole 120 s game, so the search for a number of
                // the wanted kind ends with the game at the latest.
                for (int i = 0; i < 3600 && number == null; i++)
                {
                    player.Frame(1 / 30.0);
                    // Matching numbers are sought first, then non-matching ones, and only clear,
                    // non-overlapping boxes are taken so the tap hits that number alone.
                    number = OnScreen(player).FirstOrDefault(n => n.isCorrect(player.Get<int>("currentTargetPlaceValue")) == matching);
                }
                Assert.NotNull(number);
                float score = player.Get<float>("score");
                player.Tap(() => player.Screen(number.location.Center.X, number.location.Center.Y));

                Assert.DoesNotContain(number, player.Get<List<Number>>("numbers"));
                // The expected score is the score read before the tap, ten up or down, plus 2/30,
                // compared to three decimal places.
                Assert.Equal(score + (matching ? 10 : -10) + 2 / 30f, player.Get<float>("score"), 3);
                if (matching)
                    Assert.Equal(0, player.Get<int>("fader"));
            }

            // Waiting out the rest of the 120 s game must land on the high-score screen.
            player.Wait(120);
            Assert.Equal("HighScores", player.State);
        });
    }

    // Numbers wholly inside the play area whose box no other number's box overlaps.
    static IEnumerable<Number> OnScreen(Player player)
    {
        List<Number> numbers = player.Get<List<Number>>("numbers");
        // Width > 0 skips numbers with no box yet, and the 100 and 680 limits keep the whole box
        // inside the middle rows of the layout.
        return numbers.Where(n => n.location.Width > 0 && n.location.Top > 100 && n.location.Bottom < 680
            && !numbers.Any(o => o != n && o.location.Intersects(n.location)));
    }

    [Fact]
    public void HighScores_ANameTypedForAWinningScoreIsSavedInOrderAndLoadedNextStart()
    {
        // Nine entries, P1~90 down to P9~10, each ten lower than the last.
        string scores = string.Concat(Enumerable.Range(1, 9).Select(i => "P" + i + "~" + (100 - i * 10) + "\n"));
        Player.Play(player =>
        {
            PlayToTheHighScores(player);

            Assert.Contains("High Scores: Enter Your Name", player.Output.ToString());
            string[] lines = File.ReadAllLines(Player.ScoresFile);
            // The list stays nine long: Ada's score enters first and P9~10 falls off the end.
            Assert.Equal(9, lines.Length);
            Assert.Equal("Ada~" + (int)player.Get<float>("score"), lines[0]);
            Assert.Equal(new[] { "P1~90", "P2~80" }, lines.Skip(1).Take(2));
            Assert.DoesNotContain("P9~10", lines);
            // The saved file becomes the scores for the second run, which must load Ada back at
            // the top.
            scores = File.ReadAllText(Player.ScoresFile);
        }, scores, "Ada\n");

        Player.Play(player => Assert.Equal("Ada", player.Get<List<HighScore>>("highScores")[0].Name()), scores);
    }

    [Fact]
    public void Credits_TapAfterFiveSecondsShowsThemAndATapAfterFourReturnsToTheMenu()
    {
        Player.Play(player =>
        {
            PlayToTheHighScores(player);
            // No name is typed in this run, so the winning entry takes the name Noob.
            Assert.Equal("Noob", player.Get<List<HighScore>>("highScores")[0].Name());
            // Taps on the high-score screen within its first five seconds are ignored.
            player.Tap(500, 400);
            Assert.Equal("HighScores", player.State);

            player.Wait(5);
            player.Tap(500, 400);
            Assert.Equal("Credits", player.State);
            // Credits likewise ignore taps until four seconds have passed.
            player.Tap(500, 400);
            Assert.Equal("Credits", player.State);

            player.Wait(4);
            player.Tap(500, 400);
            Assert.Equal("Menu", player.State);
        });
    }

    [Fact]
    public void SoundEngine_PlaysEffectsUnlessMutedAndPlaysOrResumesSongs()
    {
        Player.Play(player =>
        {
            SoundEngineWP7 engine = player.Get<SoundEngineWP7>("soundEngine");
            Assert.All(Player.Get<IOSSoundEffect[]>(engine, "soundEffects"), effect => Assert.NotNull(effect.sound));

            // MonoGame keeps the instances it is playing in a private static list of
            // SoundEffectInstancePool, and counting that list shows whether PlaySound started a
            // sound.
            List<SoundEffectInstance> playing = (List<SoundEffectInstance>)typeof(SoundEffect).Assembly
                .GetType("Microsoft.Xna.Framework.Audio.SoundEffectInstancePool")
                .GetField("_playingInstances", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            int before = playing.Count;
            engine.PlaySound("good");
            Assert.Equal(before + 1, playing.Count);
            engine.Mute(true);
            engine.PlaySound("bad");
            // While muted, PlaySound leaves the count as it was.
            Assert.Equal(before + 1, playing.Count);

            engine.MusicToggle(false);
            Assert.Equal(0f, MediaPlayer.Volume);
            engine.MusicToggle(true);
            // Turning music on sets half volume, and turning it off sets zero.
            Assert.Equal(0.5f, MediaPlayer.Volume);

            MediaPlayer.Stop();
            engine.PlaySong(1);
            Assert.Same(engine.song2, MediaPlayer.Queue.ActiveSong);
            MediaPlayer.Pause();
            // With music paused, PlaySong(0) resumes the paused song instead of switching, so
            // song2 stays active.
            engine.PlaySong(0);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            Assert.Same(engine.song2, MediaPlayer.Queue.ActiveSong);
        });
    }

    [Fact]
    public void Lifecycle_ResumeAndPauseAreLoggedInAndroidsOrder()
    {
        Player.Play(player =>
        {
            string output = player.Output.ToString();
            // IndexOf gives -1 for an absent line, so this holds only if both lines are logged and
            // Resuming comes first.
            Assert.InRange(output.IndexOf("Resuming!"), 0, output.IndexOf("Pausing!"));
        });
    }
}
