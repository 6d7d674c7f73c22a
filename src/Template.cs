/*
 * Normalizes a point list into a template: resample to 64 points, rotate so its indicative angle
 * is zero, scale to the 250 square, move to the origin, then vectorize. Each step works on the
 * previous step's points, so the order matters.
 */
using UnityScript.Lang;
using System;

[Serializable]
public class Template{
  public String Name;
  public Point[] Points;
  public float[] Vector;

  public Template(String name, UnityScript.Lang.Array pointsArray){
      Point[] points = pointsArray.ToBuiltin(typeof(Point)) as Point[];
      Name = name;
      Points = DollarHelper.Resample(points, DollarConstants.NumPoints);
      float radians = DollarHelper.IndicativeAngle(Points);
      Points = DollarHelper.RotateBy(Points, -radians);
      Points = DollarHelper.ScaleTo(Points, DollarConstants.SquareSize);
      Points = DollarHelper.TranslateTo(Points, DollarConstants.Origin);
      Vector = DollarHelper.Vectorize(Points);
  }
}
