using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The geometry of the $1 unistroke recognizer: resampling, rotation, scaling, translation and the
/// distances between strokes. Every method returns new points and leaves its input alone.
/// </summary>
public class DollarHelper{

    /// <summary>
    /// Spreads n points evenly along the path drawn by points.
    /// </summary>
    public static Point[] Resample(Point[] points, int n){
        float interval = PathLength(points) / (n - 1);
        float walked = 0.0f;
        List<Point> newPoints = new List<Point>();
        newPoints.Add(points[0]);
        Point prev = points[0];
        for(int i = 1; i < points.Length; i++){
            Point cur = points[i];
            float d = Distance(prev, cur);
            while(walked + d >= interval && newPoints.Count < n){
                float t = (interval - walked) / d;
                prev = new Point(prev.X + t * (cur.X - prev.X), prev.Y + t * (cur.Y - prev.Y));
                newPoints.Add(prev);
                d = Distance(prev, cur);
                walked = 0.0f;
            }
            walked += d;
            prev = cur;
        }
        // Rounding may leave the last point out.
        while(newPoints.Count < n){
            newPoints.Add(points[points.Length - 1]);
        }
        return newPoints.ToArray();
    }

    /// <summary>
    /// Angle from the centroid to the first point.
    /// </summary>
    public static float IndicativeAngle(Point[] points){
        Point c = Centroid(points);
        return Mathf.Atan2(c.Y - points[0].Y, c.X - points[0].X);
    }

    /// <summary>
    /// Rotates the points about their centroid.
    /// </summary>
    public static Point[] RotateBy(Point[] points, float radians){
        Point c = Centroid(points);
        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);
        Point[] newPoints = new Point[points.Length];
        for(int i = 0; i < points.Length; i++){
            float dx = points[i].X - c.X;
            float dy = points[i].Y - c.Y;
            newPoints[i] = new Point(dx * cos - dy * sin + c.X, dx * sin + dy * cos + c.Y);
        }
        return newPoints;
    }

    /// <summary>
    /// Non-uniform scale of the bounding box to a size x size square.
    /// </summary>
    public static Point[] ScaleTo(Point[] points, float size){
        Rectangle box = BoundingBox(points);
        Point[] newPoints = new Point[points.Length];
        for(int i = 0; i < points.Length; i++){
            newPoints[i] = new Point(points[i].X * (size / box.Width), points[i].Y * (size / box.Height));
        }
        return newPoints;
    }

    /// <summary>
    /// Moves the points so that their centroid is at pt.
    /// </summary>
    public static Point[] TranslateTo(Point[] points, Point pt){
        Point c = Centroid(points);
        Point[] newPoints = new Point[points.Length];
        for(int i = 0; i < points.Length; i++){
            newPoints[i] = new Point(points[i].X + pt.X - c.X, points[i].Y + pt.Y - c.Y);
        }
        return newPoints;
    }

    /// <summary>
    /// The points as one x, y, x, y ... vector of length one, for the protractor.
    /// </summary>
    public static float[] Vectorize(Point[] points){
        float[] vector = new float[points.Length * 2];
        float sum = 0.0f;
        for(int i = 0; i < points.Length; i++){
            vector[2 * i] = points[i].X;
            vector[2 * i + 1] = points[i].Y;
            sum += points[i].X * points[i].X + points[i].Y * points[i].Y;
        }
        float magnitude = Mathf.Sqrt(sum);
        for(int i = 0; i < vector.Length; i++){
            vector[i] /= magnitude;
        }
        return vector;
    }

    /// <summary>
    /// Smallest PathDistance to the template over rotations from a to b radians, found by
    /// golden-section search down to threshold.
    /// </summary>
    public static float DistanceAtBestAngle(Point[] points, Template T, float a, float b, float threshold){
        float phi = DollarConstants.Phi;
        float x1 = phi * a + (1.0f - phi) * b;
        float f1 = DistanceAtAngle(points, T, x1);
        float x2 = (1.0f - phi) * a + phi * b;
        float f2 = DistanceAtAngle(points, T, x2);
        while(Mathf.Abs(b - a) > threshold){
            if(f1 < f2){
                b = x2;
                x2 = x1;
                f2 = f1;
                x1 = phi * a + (1.0f - phi) * b;
                f1 = DistanceAtAngle(points, T, x1);
            }else{
                a = x1;
                x1 = x2;
                f1 = f2;
                x2 = (1.0f - phi) * a + phi * b;
                f2 = DistanceAtAngle(points, T, x2);
            }
        }
        return Mathf.Min(f1, f2);
    }

    public static float DistanceAtAngle(Point[] points, Template T, float radians){
        return PathDistance(RotateBy(points, radians), T.Points);
    }

    /// <summary>
    /// Mean distance between the points of two strokes of the same length.
    /// </summary>
    public static float PathDistance(Point[] pts1, Point[] pts2){
        float d = 0.0f;
        for(int i = 0; i < pts1.Length; i++){
            d += Distance(pts1[i], pts2[i]);
        }
        return d / pts1.Length;
    }

    public static Point Centroid(Point[] points){
        float x = 0.0f;
        float y = 0.0f;
        for(int i = 0; i < points.Length; i++){
            x += points[i].X;
            y += points[i].Y;
        }
        return new Point(x / points.Length, y / points.Length);
    }

    public static Rectangle BoundingBox(Point[] points){
        float minX = Mathf.Infinity;
        float maxX = -Mathf.Infinity;
        float minY = Mathf.Infinity;
        float maxY = -Mathf.Infinity;
        for(int i = 0; i < points.Length; i++){
            minX = Mathf.Min(minX, points[i].X);
            minY = Mathf.Min(minY, points[i].Y);
            maxX = Mathf.Max(maxX, points[i].X);
            maxY = Mathf.Max(maxY, points[i].Y);
        }
        return new Rectangle(minX, minY, maxX - minX, maxY - minY);
    }

    public static float PathLength(Point[] points){
        float d = 0.0f;
        for(int i = 1; i < points.Length; i++){
            d += Distance(points[i - 1], points[i]);
        }
        return d;
    }

    public static float Distance(Point p1, Point p2){
        float dx = p2.X - p1.X;
        float dy = p2.Y - p1.Y;
        return Mathf.Sqrt(dx * dx + dy * dy);
    }

    public static float Deg2Rad(float d){
        return d * Mathf.PI / 180.0f;
    }
}
