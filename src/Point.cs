/*
 * Mutable 2D point with float coordinates. ToString prints both values.
 */
using System;

[Serializable]
public class Point{
  public float X;
  public float Y;

  public Point(float x, float y){
    X = x;
    Y = y;
  }

  public override string ToString(){
      return "POINT X: " + X + ", Y: " + Y;
  }
}
