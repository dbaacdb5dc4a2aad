/*
 * Motor kinds numbered from 0: DcMotor 0, BellShapedRotorMotor 1, MotorDisabled 2.
 */
namespace BrilaTor.Enums
{
    public enum eControlTheoryMotorType
    {
        DcMotor             = 0,
        BellShapedRotorMotor,
        MotorDisabled,
    }
}
