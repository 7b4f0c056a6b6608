/*
 * Shared enumerations for spawn order, axes, directions, headset types, transform space and
 * reference vectors; Direction keeps Back and Backwards, and Forward and Forwards, as distinct
 * values.
 */
namespace WELVIZO
{
    public enum ArraySpawnTypes
    {
        InOrder,
        Random
    }

    public enum Axis
    {
        X,
        Y,
        Z
    }

    public enum Direction
    {
        Forward,
        Right,
        Up,
        Down,
        Left,
        Back,
        Backwards,
        Forwards
    }

    public enum HMDType
    {
        HTCVive,
        Rift,
        MR,
        PSVR,
        DayDream,
        Unknown
    }

    public enum TranformSpace
    {
        Global,
        Local,
    }

    public enum VectorAxis
    {
        WorldUp,
        WorldRight,
        WorldForward,
        LocalUp,
        LocalRight,
        LocalFoward,
    }
}
