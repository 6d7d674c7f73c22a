/*
 * Plain pair of a name and a float score, filled by the constructor.
 */
using System;

[Serializable]
public class Result{
    public String Name;
    public float Score;

    public Result(String name, float score){
        Name = name;
        Score = score;
    }
}
