/*
 * Eight speed-step modes numbered 0 to 7 in order, MM14 through MFX.
 */
namespace BrilaTor.Enums
{
        public enum eLocomotiveSpeedSteps
        {
            MM14,
            MM27,
            MM28,
            DCC14,
            DCC28,
            DCC128,
            SX32,
            MFX,
        }
}
