/// <summary>
/// Gives scripts a two-way branch: it runs blockA when digit is 1 and blockB for any other value.
/// </summary>
public class ExternalInterfaceTest
{
    public virtual void testConditionBranch(int digit, QlBlock blockA, QlBlock blockB)
    {
        if (digit == 1)
        {
            blockA.call();
        }
        else {
            blockB.call();
        }
    }
}
