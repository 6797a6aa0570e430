/*
 * A point in space, as HUDIcon's line crossing uses it.
 */
public class Point {
    public double X;
    public double Y;
    public double Z;

    public Point(double x, double y, double z) {
        X = x;
        Y = y;
        Z = z;
    }
}
