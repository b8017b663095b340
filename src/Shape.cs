namespace SPICE3LogPlayer
{
    /// <summary>
    /// The kinds of object that ListStatistics counts.
    /// </summary>
    public enum Shape
    {
        Jump,
        Mark,
        Arc,
        Ellipse,
        EllipticCurve,
        Bezier,
        Bitmap,
        JumpNShoot,
        PointNShoot
    }
}
