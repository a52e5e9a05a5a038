// Stand-in for Android's touchscreen: desktop MonoGame feeds no touches to TouchPanel, so a left mouse
// press, drag and release on the game window become a touch Pressed, Moved and Released. SDL hands
// each mouse event to an event watch as it is queued. MonoGame keeps TouchPanelState.AddEvent internal,
// so it is reached by reflection, once.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.Views
{
    static class Touchscreen
    {
        const int MouseMotion = 0x400, MouseButtonDown = 0x401, MouseButtonUp = 0x402, LeftButton = 1;

        delegate int EventWatch(IntPtr userData, IntPtr sdlEvent);

        [DllImport("libSDL2-2.0.so.0")]
        static extern void SDL_AddEventWatch(EventWatch watch, IntPtr userData);

        static readonly MethodInfo addEvent = typeof(TouchPanelState).GetMethod("AddEvent",
            BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
        // Held here so that the delegate lives as long as SDL may call it.
        static readonly EventWatch watch = OnEvent;
        static GameWindow window;

        /// <summary>
        /// From now on touches are reported on this window.
        /// </summary>
        public static void Attach(GameWindow view)
        {
            if (window == null)
                SDL_AddEventWatch(watch, IntPtr.Zero);
            window = view;
        }

        // SDL_MouseButtonEvent holds the button at byte 16, SDL_MouseMotionEvent the buttons held as
        // a mask at 16; both hold x and y at 20 and 24.
        static int OnEvent(IntPtr userData, IntPtr sdlEvent)
        {
            TouchLocationState state;
            switch (Marshal.ReadInt32(sdlEvent))
            {
                case MouseButtonDown when Marshal.ReadByte(sdlEvent, 16) == LeftButton:
                    state = TouchLocationState.Pressed;
                    break;
                case MouseMotion when (Marshal.ReadInt32(sdlEvent, 16) & 1) != 0:
                    state = TouchLocationState.Moved;
                    break;
                case MouseButtonUp when Marshal.ReadByte(sdlEvent, 16) == LeftButton:
                    state = TouchLocationState.Released;
                    break;
                default:
                    return 1;
            }
            Vector2 position = new Vector2(Marshal.ReadInt32(sdlEvent, 20), Marshal.ReadInt32(sdlEvent, 24));
            addEvent.Invoke(TouchPanel.GetState(window), new object[] { 0, state, position });
            return 1;
        }
    }
}
