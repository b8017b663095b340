/*
 * Estimates what command lists do by replaying them in order. Analyze follows every command,
 * tracking the current position and the speed settings held in the passed process variables, and
 * turns each move into a distance and an execution time. Each value is fed into a StatisticItem,
 * which adds it to its total and its Statistics and counts it in a histogram bin. NumberOfObjects
 * counts commands per shape. Clear resets all counts and items so the same instance can analyze
 * another set of lists.
 */
using RAYLASE.SPICE3;
using RAYLASE.SPICE3.ClientLib;
using RAYLASE.SPICE3.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SPICE3LogPlayer
{
    public class ListStatistics
    {
        public Dictionary<Shape, int> NumberOfObjects { get; private set; } = new Dictionary<Shape, int>();
        /// <summary>
        /// Each bin is BinSize wide and the last bin also takes every larger value, so with BinSize
        /// 10 and 50 bins all execution times of 490 and above land in bin 49.
        /// </summary>
        public StatisticItem ExecutionTime { get; private set; } = new StatisticItem() { BinSize = 10, NumberOfBins = 50 };
        /// <summary>
        /// Lengths use 500-wide bins, so every length from 24500 upward shares the last bin; the
        /// speed items below use 1-wide bins.
        /// </summary>
        public StatisticItem JumpLengths { get; private set; } = new StatisticItem() { BinSize = 500, NumberOfBins = 50 };
        public StatisticItem MarkLengths { get; private set; } = new StatisticItem() { BinSize = 500, NumberOfBins = 50 };
        public StatisticItem JumpSpeeds { get; private set; } = new StatisticItem() { BinSize = 1, NumberOfBins = 50 };
        public StatisticItem MarkSpeeds { get; private set; } = new StatisticItem() { BinSize = 1, NumberOfBins = 50 };
        public StatisticItem MagSpeeds { get; private set; } = new StatisticItem() { BinSize = 1, NumberOfBins = 50 };        

        public ListStatistics()
        {
            // Adding a zero entry for every Shape value up front lets Analyze increment
            // NumberOfObjects[shape] without checking that the key exists.
            foreach(Shape s in Enum.GetValues(typeof(Shape)))
            {
                NumberOfObjects.Add(s, 0);
            }
        }

        /// <summary>
        /// Zeroes the counts but keeps every key, and StatisticItem.Clear empties each histogram in
        /// place, so bin sizes and bin counts carry over to the next Analyze.
        /// </summary>
        public void Clear()
        {
            foreach (Shape key in NumberOfObjects.Keys)
                NumberOfObjects[key] = 0;

            ExecutionTime.Clear();
            JumpLengths.Clear();
            MarkLengths.Clear();
            JumpSpeeds.Clear();
            MarkSpeeds.Clear();
            MagSpeeds.Clear();
        }        

        /// <summary>
        /// Results add to those of earlier calls until Clear is called. pv is both read and
        /// written: speed and scale commands in the lists overwrite its values, so the moves after
        /// them use the new settings.
        /// </summary>
        public void Analyze(IEnumerable<CommandList> lists, ProcessVariables pv)
        {
            void updateStatisticsItem(StatisticItem statisticItem, double value)
            {
                statisticItem.Total += value;
                statisticItem.Statistics.Add(value);
                // Integer division picks the bin and Math.Min folds overflow into the last one; a
                // length of 1200 with BinSize 500 gives bin 2, while 40000 gives 80, clamped to
                // 49.
                int bin = Math.Min((int)(value / statisticItem.BinSize), statisticItem.NumberOfBins - 1);
                statisticItem.Histogram[bin]++;
            }

            CommandValueReader reader = new CommandValueReader();
            // Declared outside the list loop, so the position carries over between lists and
            // relative moves in a later list start where the previous list ended.
            Point3D lastPosition = Point3D.Zero;

            foreach (CommandList list in lists)
            {                

                foreach (Command cmd in list)
                {
                    // Reset for each command; the local functions below write it and
                    // updateStatistics reads it.
                    double distance = 0;

                    void moveAbsolute()
                    {
                        Point3D to;
                        // A 2D target keeps the current Z, so a 2D absolute move leaves the height
                        // unchanged and its distance covers only the XY plane.
                        if (reader.Type == CommandValueType.Point2D)
                            to = reader.AsPoint2DCast3D(lastPosition.Z);
                        else
                            to = reader.AsPoint3D;

                        distance = (to - lastPosition).Magnitude;
                        lastPosition = to;
                    }

                    void moveRelative()
                    {
                        Point3D delta;
                        // A 2D offset gets Z 0, so the height stays as it is.
                        if (reader.Type == CommandValueType.Point2D)
                            delta = reader.AsPoint2DCast3D(0);
                        else
                            delta = reader.AsPoint3D;
                        distance = delta.Magnitude;
                        lastPosition += delta;
                    }

                    void updateStatistics(Shape shape, double speed)
                    {
                        NumberOfObjects[shape]++;
                        // The scale is applied at the time of use, so a SetSpeedScale changes the
                        // time of every move after it. Example: a distance of 500 at jump speed
                        // 2000 with scale 0.5 gives 500 / 1000 = 0.5.
                        speed *= pv.SpeedScale;
                        updateStatisticsItem(ExecutionTime, distance / speed);
                        // Every shape other than Jump, including arcs, Béziers, bitmaps and
                        // points, counts toward MarkLengths.
                        updateStatisticsItem((shape == Shape.Jump ? JumpLengths : MarkLengths), distance);
                    }

                    // Loaded for every command, though only the cases below read it. Codes that
                    // are not listed are skipped and leave the position and statistics unchanged.
                    reader.SetCommand(cmd);
                    switch (cmd.CmdCode)
                    {
                        case CommandCode.JumpAbs:
                        case CommandCode.JumpAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Jump, pv.JumpSpeed);
                            break;
                        case CommandCode.JumpRel:
                        case CommandCode.JumpRel3D:
                            moveRelative();
                            updateStatistics(Shape.Jump, pv.JumpSpeed);
                            break;

                        case CommandCode.MarkAbs:
                        case CommandCode.MarkAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Mark, pv.MarkSpeed);
                            break;
                        case CommandCode.MarkRel:
                        case CommandCode.MarkRel3D:
                            moveRelative();
                            updateStatistics(Shape.Mark, pv.MarkSpeed);
                            break;

                        case CommandCode.ArcAbs:
                        case CommandCode.ArcAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Arc, pv.MarkSpeed);
                            break;
                        case CommandCode.ArcRel:
                        case CommandCode.ArcRel3D:
                            moveRelative();
                            updateStatistics(Shape.Arc, pv.MarkSpeed);
                            break;

                        case CommandCode.EllipseAbs:
                        case CommandCode.EllipseAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Ellipse, pv.MarkSpeed);
                            break;
                        case CommandCode.EllipseRel:
                        case CommandCode.EllipseRel3D:
                            moveRelative();
                            updateStatistics(Shape.Ellipse, pv.MarkSpeed);
                            break;

                        case CommandCode.EllipticCurveAbs:
                        case CommandCode.EllipticCurveAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.EllipticCurve, pv.MarkSpeed);
                            break;
                        case CommandCode.EllipticCurveRel:
                        case CommandCode.EllipticCurveRel3D:
                            moveRelative();
                            updateStatistics(Shape.EllipticCurve, pv.MarkSpeed);
                            break;

                        case CommandCode.QuadraticBezierAbs:
                        case CommandCode.QuadraticBezierAbs3D:
                            moveAbsolute();
                            // Quadratic and cubic Béziers are both counted as Shape.Bezier.
                            updateStatistics(Shape.Bezier, pv.MarkSpeed);
                            break;
                        case CommandCode.QuadraticBezierRel:
                        case CommandCode.QuadraticBezierRel3D:
                            moveRelative();
                            updateStatistics(Shape.Bezier, pv.MarkSpeed);
                            break;

                        case CommandCode.BezierAbs:
                        case CommandCode.BezierAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Bezier, pv.MarkSpeed);
                            break;
                        case CommandCode.BezierRel:
                        case CommandCode.BezierRel3D:
                            moveRelative();
                            updateStatistics(Shape.Bezier, pv.MarkSpeed);
                            break;

                        case CommandCode.BitmapAbs:
                        case CommandCode.BitmapAbs3D:
                            moveAbsolute();
                            updateStatistics(Shape.Bitmap, pv.MarkSpeed);
                            break;
                        case CommandCode.BitmapRel:
                        case CommandCode.BitmapRel3D:
                            moveRelative();
                            updateStatistics(Shape.Bitmap, pv.MarkSpeed);
                            break;

                        case CommandCode.JumpNShootAbs:                            
                        case CommandCode.JumpNShootAbs3D:
                            {
                                // The command counts as one object, but each point in its array
                                // adds its own time and jump length below.
                                NumberOfObjects[Shape.JumpNShoot]++;
                                // X and Y are overwritten for each point. Z starts at the current
                                // height and stays there for 2D commands.
                                Point3D position = new Point3D
                                {
                                    Z = lastPosition.Z
                                };
                                double speed = pv.JumpSpeed * pv.SpeedScale;

                                double[] arr = reader.AsArray.AsDoubleArray;                                
                                // The array holds X,Y pairs, or X,Y,Z triples for 3D commands, and
                                // i advances inside the body. Example: 2D values 10,0,10,20
                                // starting from the origin give a jump of 10 and then one of 20.
                                for (int i = 0; i < arr.Length;)
                                {
                                    position.X = arr[i++];
                                    position.Y = arr[i++];
                                    if (cmd.Is3DCommand)
                                        position.Z = arr[i++];

                                    Point3D delta = position - lastPosition;
                                    distance = delta.Magnitude;
                                    lastPosition = position;

                                    updateStatisticsItem(ExecutionTime, distance / speed);
                                    updateStatisticsItem(JumpLengths, distance);
                                }
                            }
                            break;                       

                        case CommandCode.PointAbs:
                        case CommandCode.PointAbs3D:
                            moveAbsolute();
                            // Points are counted as PointNShoot and timed with the mark speed.
                            updateStatistics(Shape.PointNShoot, pv.MarkSpeed);
                            break;
                        case CommandCode.PointRel:
                        case CommandCode.PointRel3D:
                            moveRelative();
                            updateStatistics(Shape.PointNShoot, pv.MarkSpeed);
                            break;

                        case CommandCode.SetJumpSpeed:
                            pv.JumpSpeed = reader.AsDouble;
                            // The recorded speed is scaled by the scale in force at this command;
                            // a later SetSpeedScale does not change entries already recorded.
                            updateStatisticsItem(JumpSpeeds, pv.SpeedScale * pv.JumpSpeed);
                            break;
                        case CommandCode.SetMarkSpeed:
                            pv.MarkSpeed = reader.AsDouble;
                            updateStatisticsItem(MarkSpeeds, pv.SpeedScale * pv.MarkSpeed);
                            break;
                        case CommandCode.SetSpeedScale:
                            // The scale is only stored, not recorded as a statistic; it affects
                            // the moves and speed records that come after it.
                            pv.SpeedScale = reader.AsDouble;
                            break;
                        case CommandCode.SetMagnificationSpeed:
                            pv.MagnificationSpeed = reader.AsDouble;
                            updateStatisticsItem(MagSpeeds, pv.SpeedScale*pv.MagnificationSpeed);
                            break;                        
                    }
                }
            }
        }
    }
}
