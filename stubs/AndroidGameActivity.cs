// Stand-in for what only MonoGame's Android build has: AndroidGameActivity, the activity that hosts a
// game, and the static Game.Activity that the game reads the host from.
using Android.App;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity { }

    public static class GameActivity
    {
        static AndroidGameActivity activity;

        extension(Game)
        {
            public static AndroidGameActivity Activity
            {
                get => activity;
                set => activity = value;
            }
        }
    }
}
