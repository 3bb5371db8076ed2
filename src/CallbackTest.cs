/*
 * Test callbacks that scripts can call, each logging to the Unity console; the block-taking
 * methods log first and then run the QlBlock's statements.
 */
using UnityEngine;

public class CallbackTest
{
    public virtual void sayHello()
    {
        Debug.Log("hello world");
    }

    public virtual void sayDigit(int digit)
    {
        Debug.Log("print digit : " + digit);
    }

    public virtual void runBlock(QlBlock block)
    {
        Debug.Log("run block : ");

        block.call();
    }

    public virtual void runBlockWithDigit(QlBlock block, int digit)
    {
        Debug.Log("run block with digit : ");

        block.call();
        sayDigit(digit);
    }
}
