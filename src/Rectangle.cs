/*
 * Plain mutable box of position and size, stored as four floats in constructor order.
 */
using System;

[Serializable]
public class Rectangle{
    public float X;
    public float Y;
    public float Width;
    public float Height;

    public Rectangle(float x, float y, float width, float height){
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }
}
