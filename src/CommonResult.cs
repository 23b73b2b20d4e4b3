/*
 * Holds an integer result code and description, stamped with local creation time, plus two spare
 * integers.
 */
using System;

public class CommonResult
{
    public int Result;
    public string Describe;
    public DateTime Time;
    public int Value1;
    public int Value2;

    public CommonResult(int r, string d)
    {
        Result = r;
        Describe = d;
        Time = DateTime.Now;
    }
}
