// Stands in for the hardware trigger: a press is only ever made through IsTriggerPressed (the views' keyboard stand-in).
namespace PellaRen.Common
{
    public class HardwareInterface
    {
        private static volatile bool isTriggerPressed;

        private HardwareInterface(int xResolution, int yResolution)
        {
            XResolution = xResolution;
            YResolution = yResolution;
        }

        public static bool IsTriggerPressed
        {
            get => isTriggerPressed;
            set => isTriggerPressed = value;
        }

        public static bool IsListening { get; private set; }

        /// <summary>
        /// The frame size the trigger is set up for.
        /// </summary>
        public int XResolution { get; }

        public int YResolution { get; }

        /// <summary>
        /// Null when the frame size is not a real one.
        /// </summary>
        public static HardwareInterface CreateAndReturnHWInterface(int xResolution, int yResolution)
            => xResolution > 0 && yResolution > 0 ? new HardwareInterface(xResolution, yResolution) : null;

        public void Initialize(bool startListening)
        {
            IsTriggerPressed = false;
            IsListening = startListening;
        }

        public static void EndListenHardwareTrigger()
        {
            IsListening = false;
            IsTriggerPressed = false;
        }
    }
}
