/*
 * Shared values for normalizing point paths. SquareSize 250 gives Diagonal ≈ 353.6 and
 * HalfDiagonal ≈ 176.8, and Phi ≈ 0.618.
 */
using UnityEngine;

public class DollarConstants{
    public static int NumTemplates = 16;
    public static int NumPoints = 64;
    public static float SquareSize = 250.0f;

    public static Point Origin = new Point(0, 0);

    /// <summary>
    /// Static initializers run in text order, so SquareSize must stay above this line.
    /// </summary>
    public static float Diagonal = Mathf.Sqrt(SquareSize * SquareSize + SquareSize * SquareSize);

    public static float HalfDiagonal = 0.5f * Diagonal;

    public static float AngleRange = DollarHelper.Deg2Rad(45.0f);

    public static float AnglePrecision = DollarHelper.Deg2Rad(2.0f);

    public static float Phi = 0.5f*(-1.0f + Mathf.Sqrt(5.0f));
}
