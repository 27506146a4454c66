// Stand-in for the phone's hardware Back button: the Escape key presses it. The game reads Back as
// GamePad.GetState(PlayerIndex.One).Buttons.Back, which MonoGame's desktop build takes from SDL's
// game controllers, so this component gives the SDL library that MonoGame loaded a virtual
// controller and presses its Back button once each time Escape goes down, however long the key is
// held. SDL shows the press at its next event pump, so the game sees it for one frame, one frame
// later.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Stubs.Back
{
    public class BackButton : GameComponent
    {
        private const int SdlControllerButtonBack = 4;

        // SDL2's SDL_VirtualJoystickDesc, version 1.
        [StructLayout(LayoutKind.Sequential)]
        private struct VirtualJoystickDesc
        {
            public ushort Version, Type, AxisCount, ButtonCount, HatCount, VendorId, ProductId, Padding;
            public uint ButtonMask, AxisMask;
            public IntPtr Name, UserData, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLed, SendEffect;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr JoystickOpen(int deviceIndex);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        private JoystickSetVirtualButton setVirtualButton;
        private IntPtr joystick;
        private bool wasDown;

        public BackButton(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            // The handle of the SDL2 library that MonoGame itself loaded, so that its GamePad sees
            // the controller; another copy of SDL2 on the machine would not reach it.
            IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl")
                .GetField("NativeLibrary", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            VirtualJoystickDesc desc = new VirtualJoystickDesc
            {
                Version = 1,
                Type = 1, // SDL_JOYSTICK_TYPE_GAMECONTROLLER
                AxisCount = 6,
                ButtonCount = 15,
                ButtonMask = 0x7FFF,
                AxisMask = 0x3F,
            };
            int deviceIndex = Function<JoystickAttachVirtualEx>(sdl, "SDL_JoystickAttachVirtualEx")(ref desc);
            joystick = Function<JoystickOpen>(sdl, "SDL_JoystickOpen")(deviceIndex);
            setVirtualButton = Function<JoystickSetVirtualButton>(sdl, "SDL_JoystickSetVirtualButton");
            base.Initialize();
        }

        private static T Function<T>(IntPtr library, string name)
        {
            return Marshal.GetDelegateForFunctionPointer<T>(NativeLibrary.GetExport(library, name));
        }

        public override void Update(GameTime gameTime)
        {
            bool isDown = Keyboard.GetState().IsKeyDown(Keys.Escape);
            setVirtualButton(joystick, SdlControllerButtonBack, (byte)(isDown && !wasDown ? 1 : 0));
            wasDown = isDown;
            base.Update(gameTime);
        }
    }
}
