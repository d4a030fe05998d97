// Stand-in for VelviBex.LEDOperations.CLEDOperations, the driver of the test rack's LED board: a
// digital I/O card named in VelviBex.INI ([LEDDevice] DeviceName, "DIO000" if unset) with three
// lamps a port. These machines have no such card, so the named device never opens: pOpen stays
// false, and VelviBex then hides its LED check and leaves the board alone on exit, as it does for
// a missing board. The lamp states the program sets are kept all the same, and GetCurrentLEDData
// returns them.
using System;

namespace VelviBex.LEDOperations
{
    public class CLEDOperations
    {
        // One byte a port: bits 0, 1 and 2 are its first, second and third lamp (the test running,
        // a pass, a failure).
        byte[] leds = new byte[0];

        public CLEDOperations(string deviceName)
        {
        }

        public byte pTurnON { get { return 1; } }
        public byte pTurnOFF { get { return 0; } }
        public bool pOpen { get; private set; }

        public void InitLED_IO()
        {
            pOpen = false;      // no device by that name here
        }

        public void Exit_LED_IO()
        {
            pOpen = false;
        }

        // Drives the lamps as they are set; with no board there is nothing to drive.
        public void illuminationStart()
        {
        }

        public void LED_updata_bit(int port, byte first, byte second, byte third)
        {
            lock (this)
            {
                if (port >= leds.Length)
                    Array.Resize(ref leds, port + 1);
                leds[port] = (byte)(first | second << 1 | third << 2);
            }
        }

        public byte[] GetCurrentLEDData()
        {
            lock (this) return (byte[])leds.Clone();
        }

        public void RefreshLEDData(byte[] data)
        {
            lock (this) leds = (byte[])data.Clone();
        }

        public void CrearLEDData()
        {
            lock (this) leds = new byte[leds.Length];
        }
    }
}
