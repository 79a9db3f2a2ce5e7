// Stand-in for the Xbox 360 controller, for machines that have none. It attaches an SDL 2
// virtual game controller in the SDL library that MonoGame loaded, so MonoGame's own GamePad
// reads it as PlayerIndex.One, and drives it from lines of text, one step per game update:
//   A, B, X, Y, Back, Start, LB, RB   press that button for one update, release it on the next
//   left x y, right x y               hold that stick at x, y in -1..1 (y up) until told again
//   wait n                            let n updates pass
// Every vibration that the game asks of the pad is written as "vibration low high".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;

namespace StuntFly
{
    public class VirtualController : GameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";

        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendor_id, product_id, padding;
            public uint button_mask, axis_mask;
            public IntPtr name, userdata, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate int RumbleCallback(IntPtr userdata, ushort low, ushort high);

        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern void SDL_JoystickUpdate();

        static readonly Dictionary<string, int> Buttons = new Dictionary<string, int>
        {
            { "A", 0 }, { "B", 1 }, { "X", 2 }, { "Y", 3 }, { "Back", 4 }, { "Start", 6 }, { "LB", 9 }, { "RB", 10 },
        };

        readonly IntPtr joystick;
        readonly RumbleCallback rumble;
        readonly TextWriter output;
        readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        int held = -1;
        int waiting;

        public VirtualController(Game game, TextReader input, TextWriter output)
            : base(game)
        {
            this.output = output;
            rumble = (userdata, low, high) =>
            {
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "vibration {0:0.00} {1:0.00}", low / 65535f, high / 65535f));
                return 0;
            };
            VirtualJoystickDesc desc = new VirtualJoystickDesc
            {
                version = 1,
                type = 1, // SDL_JOYSTICK_TYPE_GAMECONTROLLER
                naxes = 6,
                nbuttons = 15,
                button_mask = 0x7FFF,
                axis_mask = 0x3F,
                name = Marshal.StringToHGlobalAnsi("Virtual Xbox 360 controller"),
                Rumble = Marshal.GetFunctionPointerForDelegate(rumble),
            };
            int index = SDL_JoystickAttachVirtualEx(ref desc);
            if (index < 0)
            {
                throw new InvalidOperationException("SDL could not attach a virtual controller.");
            }
            joystick = SDL_JoystickOpen(index);

            // Read beside the game loop, so slow or finished input never stalls a frame.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    lines.Enqueue(line);
                }
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public override void Update(GameTime gameTime)
        {
            if (held >= 0)
            {
                SDL_JoystickSetVirtualButton(joystick, held, 0);
                held = -1;
            }
            else if (waiting > 0)
            {
                waiting--;
            }
            else if (lines.TryDequeue(out string line))
            {
                Step(line.Trim());
            }
            // MonoGame may run several updates between two event pumps: apply this step now.
            SDL_JoystickUpdate();
            base.Update(gameTime);
        }

        void Step(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x, y;
            if (words.Length == 1 && Buttons.TryGetValue(words[0], out held))
            {
                SDL_JoystickSetVirtualButton(joystick, held, 1);
                return;
            }
            held = -1;
            if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out waiting))
            {
                return;
            }
            if (words.Length == 3 && (words[0] == "left" || words[0] == "right")
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                int axis = words[0] == "left" ? 0 : 2;
                SDL_JoystickSetVirtualAxis(joystick, axis, Axis(x));
                SDL_JoystickSetVirtualAxis(joystick, axis + 1, Axis(-y));
                return;
            }
            output.WriteLine("not understood: " + line);
        }

        static short Axis(float value)
        {
            return (short)(MathHelper.Clamp(value, -1f, 1f) * 32767);
        }
    }
}
