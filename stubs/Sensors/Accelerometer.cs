// Stand-in for the phone's accelerometer (Microsoft.Devices.Sensors): a desktop has no such
// sensor, so it starts and stops but never raises ReadingChanged.
using System;

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReadingEventArgs : EventArgs
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
    }

    public class Accelerometer
    {
#pragma warning disable CS0067 // there is no sensor to raise it
        public event EventHandler<AccelerometerReadingEventArgs> ReadingChanged;
#pragma warning restore CS0067

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
