/*
 * Five SUSI uses: Susi fixed at 0, the rest following as 1 to 4.
 */
namespace BrilaTor.Enums
{
    public enum eConnectorSusiUseType
    {
        Susi = 0,
        LogicOutputs,
        LogicInputs,
        Servos,
        Auxiliaries,
    }
}
