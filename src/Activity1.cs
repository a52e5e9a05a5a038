/*
 * Hosts the game on Android. The activity registers itself as the game's activity, builds Game1,
 * shows its window and starts it. It then forwards start, stop, pause and resume to the game
 * before calling the base handlers. HighScore holds one leaderboard entry and is ordered by score
 * alone.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Color = Microsoft.Xna.Framework.Color;

namespace PlaceValueChallenge
{
    /// <summary>
    /// Locked to landscape and declared to handle orientation and keyboard changes itself, so
    /// Android does not recreate the activity and the running game on those changes.
    /// </summary>
    [Activity(Label = "Place Value Challenge"
        , MainLauncher = true
        , Icon = "@drawable/icon"
        , Theme = "@style/Theme.Splash"
        , AlwaysRetainTaskState = true
        , LaunchMode = LaunchMode.SingleInstance
        , ScreenOrientation = ScreenOrientation.Landscape
        , ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]

    public class Activity1 : AndroidGameActivity
    {
        private Game1 game;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Must come before new Game1(), because that constructor reads the display metrics
            // through Game.Activity.
            Game.Activity = this;

            game = new Game1();
            SetContentView(game.Window);
            game.Run();
        }

        protected override void OnStop()
        {
            game.OnStop();
            base.OnStop();
        }

        protected override void OnStart()
        {
            // The game window is attached as the content view again each time the activity becomes
            // visible.
            SetContentView(game.Window);
            game.OnStart();
            base.OnStart();
        }

        protected override void OnPause()
        {
            game.OnPause();
            base.OnPause();
        }

        protected override void OnResume()
        {
            SetContentView(game.Window);
            game.OnResume();
            base.OnResume();
        }
    }
    public class HighScore : IComparable
    {
        private string name;
        private int score;

        public HighScore(string name, int score)
        {
            // Names longer than 13 characters keep only their first 13; name must not be null,
            // since its Length is read directly.
            if (name.Length > 13)
                this.name = name.Substring(0, 13);
            else
                this.name = name;
            this.score = score;
        }

        public int CompareTo(object obj)
        {
            if (obj is HighScore)
            {
                HighScore temp = (HighScore)obj;
                // Orders by score only, ascending; callers sort and then reverse the list to get
                // the highest first.
                return this.score.CompareTo(temp.score);
            }
            throw new ArgumentException("Object is not a HighScore");
        }

        public int Score()
        {
            return score;
        }

        public string Name()
        {
            return name;
        }
    }
}
