// A stand-in for the controller's client library: only the members that the program calls.
using System.Collections.Generic;

namespace RAYLASE.SPICE3.ClientLib
{
    /// <summary>
    /// The command codes that the program reads.
    /// </summary>
    public enum CommandCode
    {
        JumpAbs, JumpAbs3D, JumpRel, JumpRel3D,
        MarkAbs, MarkAbs3D, MarkRel, MarkRel3D,
        ArcAbs, ArcAbs3D, ArcRel, ArcRel3D,
        EllipseAbs, EllipseAbs3D, EllipseRel, EllipseRel3D,
        EllipticCurveAbs, EllipticCurveAbs3D, EllipticCurveRel, EllipticCurveRel3D,
        QuadraticBezierAbs, QuadraticBezierAbs3D, QuadraticBezierRel, QuadraticBezierRel3D,
        BezierAbs, BezierAbs3D, BezierRel, BezierRel3D,
        BitmapAbs, BitmapAbs3D, BitmapRel, BitmapRel3D,
        JumpNShootAbs, JumpNShootAbs3D,
        PointAbs, PointAbs3D, PointRel, PointRel3D,
        SetJumpSpeed, SetMarkSpeed, SetSpeedScale, SetMagnificationSpeed
    }

    /// <summary>
    /// One command: its code and its values, e.g. {"CmdCode":"MarkAbs","Values":[10,0]}.
    /// </summary>
    public class Command
    {
        public CommandCode CmdCode { get; set; }
        public double[] Values { get; set; }

        public bool Is3DCommand => CmdCode.ToString().EndsWith("3D");
    }

    /// <summary>
    /// The commands of one list, in the order they run.
    /// </summary>
    public class CommandList : List<Command>
    {
    }

    public enum CommandValueType
    {
        Double,
        Point2D,
        Point3D,
        Array
    }

    /// <summary>
    /// An array value; AsDoubleArray gives all its numbers.
    /// </summary>
    public class CommandArrayValue
    {
        public double[] AsDoubleArray { get; }

        public CommandArrayValue(double[] values)
        {
            AsDoubleArray = values;
        }
    }

    /// <summary>
    /// Reads the values of the command last given to SetCommand.
    /// </summary>
    public class CommandValueReader
    {
        private Command command;

        public void SetCommand(Command command)
        {
            this.command = command;
        }

        public CommandValueType Type
        {
            get
            {
                switch (command.CmdCode)
                {
                    case CommandCode.JumpNShootAbs:
                    case CommandCode.JumpNShootAbs3D:
                        return CommandValueType.Array;
                    case CommandCode.SetJumpSpeed:
                    case CommandCode.SetMarkSpeed:
                    case CommandCode.SetSpeedScale:
                    case CommandCode.SetMagnificationSpeed:
                        return CommandValueType.Double;
                    default:
                        return command.Is3DCommand ? CommandValueType.Point3D : CommandValueType.Point2D;
                }
            }
        }

        public double AsDouble => command.Values[0];

        public Point3D AsPoint2DCast3D(double z)
        {
            return new Point3D { X = command.Values[0], Y = command.Values[1], Z = z };
        }

        public Point3D AsPoint3D => new Point3D { X = command.Values[0], Y = command.Values[1], Z = command.Values[2] };

        public CommandArrayValue AsArray => new CommandArrayValue(command.Values);
    }

    /// <summary>
    /// The speeds in force while a list runs; speeds are scaled by SpeedScale.
    /// </summary>
    public class ProcessVariables
    {
        public double JumpSpeed { get; set; }
        public double MarkSpeed { get; set; }
        public double MagnificationSpeed { get; set; }
        public double SpeedScale { get; set; } = 1;
    }
}
