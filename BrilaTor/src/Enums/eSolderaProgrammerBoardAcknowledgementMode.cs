/*
 * Two acknowledgement modes: Railcom is 0 and DCC_Ack is 1.
 */
namespace BrilaTor.Enums
{
    public enum eSolderaProgrammerBoardAcknowledgementMode
    {
        Railcom,
        DCC_Ack,
    }
}
