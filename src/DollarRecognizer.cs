using UnityEngine;

/// <summary>
/// The $1 unistroke recognizer: a stroke is normalized like the templates and takes the name of
/// the nearest one. Template strokes are drawn with y growing downwards, as DollarHandler records.
/// </summary>
public class DollarRecognizer{
    public Template[] Templates;

    public DollarRecognizer(){
        Templates = new Template[DollarConstants.NumTemplates];
        Templates[0] = new Template("triangle", Polyline(50, 0, 0, 90, 100, 90, 50, 0));
        Templates[1] = new Template("x", Polyline(0, 0, 100, 100, 100, 0, 0, 100));
        Templates[2] = new Template("rectangle", Polyline(0, 0, 0, 100, 100, 100, 100, 0, 0, 0));
        Templates[3] = new Template("circle", Loop(0, 50, Mathf.PI, 3.0f * Mathf.PI));
        Templates[4] = new Template("check", Polyline(0, 50, 30, 100, 100, 0));
        Templates[5] = new Template("caret", Polyline(0, 100, 50, 0, 100, 100));
        Templates[6] = new Template("zig-zag", Polyline(0, 0, 20, 50, 40, 0, 60, 50, 80, 0, 100, 50));
        Templates[7] = new Template("arrow", Polyline(0, 100, 100, 0, 60, 5, 100, 0, 95, 40));
        Templates[8] = new Template("left square bracket", Polyline(50, 0, 0, 0, 0, 100, 50, 100));
        Templates[9] = new Template("right square bracket", Polyline(0, 0, 50, 0, 50, 100, 0, 100));
        Templates[10] = new Template("v", Polyline(0, 0, 50, 100, 100, 0));
        Templates[11] = new Template("delete", Polyline(0, 0, 100, 100, 0, 100, 100, 0));
        Templates[12] = new Template("left curly brace", Polyline(60, 0, 35, 5, 30, 20, 30, 40, 0, 50, 30, 60, 30, 80, 35, 95, 60, 100));
        Templates[13] = new Template("right curly brace", Polyline(0, 0, 25, 5, 30, 20, 30, 40, 60, 50, 30, 60, 30, 80, 25, 95, 0, 100));
        Templates[14] = new Template("star", Polyline(20, 100, 50, 0, 80, 100, 0, 38, 100, 38, 20, 100));
        Templates[15] = new Template("pigtail", Loop(40, 80, 0, 2.0f * Mathf.PI));
    }

    /// <summary>
    /// Name of the nearest template, scored 1 - distance / HalfDiagonal after a golden-section
    /// search of the best rotation. The game never asks for the protractor, so useProtractor is
    /// not read.
    /// </summary>
    public Result Recognize(UnityScript.Lang.Array points, bool useProtractor){
        Template candidate = new Template("", points);
        float best = Mathf.Infinity;
        string name = "No match";
        for(int i = 0; i < Templates.Length; i++){
            float d = DollarHelper.DistanceAtBestAngle(candidate.Points, Templates[i], -DollarConstants.AngleRange, DollarConstants.AngleRange, DollarConstants.AnglePrecision);
            if(d < best){
                best = d;
                name = Templates[i].Name;
            }
        }
        return new Result(name, 1.0f - best / DollarConstants.HalfDiagonal);
    }

    private static UnityScript.Lang.Array Polyline(params float[] xy){
        UnityScript.Lang.Array points = new UnityScript.Lang.Array();
        for(int i = 0; i < xy.Length; i += 2){
            points.Push(new Point(xy[i], xy[i + 1]));
        }
        return points;
    }

    /// <summary>
    /// Points (advance * t + radius * sin t, radius * cos t) for t from t0 to t1: a circle when
    /// advance is 0 (from the top to the left for t from PI), a stroke with a loop in it when the
    /// radius is larger than the advance.
    /// </summary>
    private static UnityScript.Lang.Array Loop(float advance, float radius, float t0, float t1){
        UnityScript.Lang.Array points = new UnityScript.Lang.Array();
        for(int i = 0; i <= 32; i++){
            float t = t0 + (t1 - t0) * i / 32.0f;
            points.Push(new Point(advance * t + radius * Mathf.Sin(t), radius * Mathf.Cos(t)));
        }
        return points;
    }
}
