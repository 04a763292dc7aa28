// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Input): the keyboard from the game window's key events; no game pad.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    // Windows virtual-key codes, as XNA's Keys uses.
    public enum Keys { Left = 37, Up = 38, Right = 39, Down = 40 }

    public enum ButtonState { Released, Pressed }

    public static class Keyboard
    {
        static readonly HashSet<Keys> held = new HashSet<Keys>();

        internal static void Set(Keys key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        internal static void ReleaseAll()
        {
            held.Clear();
        }

        public static KeyboardState GetState()
        {
            return new KeyboardState(new HashSet<Keys>(held));
        }
    }

    public struct KeyboardState
    {
        readonly HashSet<Keys> held;

        internal KeyboardState(HashSet<Keys> held)
        {
            this.held = held;
        }

        public bool IsKeyDown(Keys key)
        {
            return held.Contains(key);
        }
    }

    // No pad is connected here: every button reads Released unless a test presses Back.
    public static class GamePad
    {
        static ButtonState back;

        internal static void SetBack(ButtonState state)
        {
            back = state;
        }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState { Buttons = new GamePadButtons { Back = back } };
        }
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons { get; internal set; }
    }

    public struct GamePadButtons
    {
        public ButtonState Back { get; internal set; }
    }
}
