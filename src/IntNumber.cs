/// <summary>
/// Holds named integer constants from 0 to 12, each equal to its suffix, with no state or behavior.
/// </summary>
public class IntNumber
{
    public const int NUM_0 = 0;
    public const int NUM_1 = 1;
    public const int NUM_2 = 2;
    public const int NUM_3 = 3;
    public const int NUM_4 = 4;
    public const int NUM_5 = 5;
    public const int NUM_6 = 6;
    public const int NUM_7 = 7;
    public const int NUM_8 = 8;
    public const int NUM_9 = 9;
    public const int NUM_10 = 10;
    public const int NUM_11 = 11;
    public const int NUM_12 = 12;
}
