/*
 * Runs item scripts through QlInterpreter.compile and then exec against an Environment, and checks
 * the calls they make. A recording CallbackTest subclass turns each sayHello or sayDigit call into
 * a list entry, so assertions can compare the calls in order. One test captures the console output
 * of QlInterpreterTest.Main and checks its sample runs. The others check that malformed text fails
 * at compile time and that an unknown function fails only at exec.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The item-script interpreter, as QlInterpreterTest drives it and as QJFile compiles item scripts.
public class QlInterpreterTests
{
    /// <summary>
    /// Records "hello" or the digit as text, so a run of sayHello then sayDigit(-5) gives ["hello",
    /// "-5"].
    /// </summary>
    class RecordingCallback : CallbackTest
    {
        public List<string> calls = new List<string>();
        public override void sayHello() { calls.Add("hello"); }
        public override void sayDigit(int digit) { calls.Add(digit.ToString()); }
    }

    static List<string> Run(string script)
    {
        RecordingCallback callback = new RecordingCallback();
        Environment env = new Environment(new QlTestFunctionRegister());
        // The callback is registered under the CallbackTest type; without it the script's calls
        // would not reach this recorder.
        env.setProperty(typeof(CallbackTest), callback);
        env.setProperty(typeof(ExternalInterfaceTest), new ExternalInterfaceTest());
        QlInterpreter.compile(script).exec(env);
        return callback.calls;
    }

    // The given samples print through CallbackTest: what they print, in order.
    [Fact]
    public void GivenTestScriptsAllRun()
    {
        StringWriter output = new StringWriter();
        TextWriter saved = Console.Out;
        // Main prints to the console, so output is redirected here, and the finally block restores
        // it even if Main throws.
        Console.SetOut(output);
        try
        {
            QlInterpreterTest.Main(new string[0]);
        }
        finally
        {
            Console.SetOut(saved);
        }
        List<string> printed = new List<string>();
        foreach (string line in output.ToString().Split('\n'))
        {
            if (line.StartsWith("hello") || line.StartsWith("print digit") || line.StartsWith("run block"))
            {
                // Splitting on '\n' leaves a trailing '\r' on Windows line endings, which would
                // make the comparison fail.
                printed.Add(line.TrimEnd('\r'));
            }
        }
        List<string> expected = new List<string> { "hello world", "print digit : 20" };
        // The sample runs four plain blocks, each printing its header and then digit 20.
        for (int i = 0; i < 4; i++)
        {
            expected.Add("run block : ");
            expected.Add("print digit : 20");
        }
        expected.AddRange(new[] { "run block with digit : ", "print digit : 20", "print digit : 21", "hello world" });
        Assert.Equal(expected, printed);
    }

    [Fact]
    public void StatementsBlocksAndBranchesRunInOrder()
    {
        // The block's sayDigit(20) runs before the digit argument 21 is reported, and \r\n and
        // extra spaces are accepted.
        Assert.Equal(new[] { "20", "21" }, Run("{ \r\nrunBlockWithDigit({ \n sayDigit(20); \n},   21); }"));
        Assert.Equal(new[] { "hello", "-5" }, Run("{ sayHello(); sayDigit(-5); }"));
        // A first argument of 1 runs the first block, and 0 runs the second.
        Assert.Equal(new[] { "1" }, Run("{ testConditionBranch(1,{sayDigit(1);},{sayHello();}); }"));
        Assert.Equal(new[] { "hello" }, Run("{ testConditionBranch(0,{sayDigit(1);},{sayHello();}); }"));
    }

    [Fact]
    public void MalformedScriptsFailToCompile()
    {
        // Each script breaks one rule: no outer braces, a missing semicolon, a name starting with
        // a digit, or a non-numeric argument.
        Assert.Throws<Exception>(() => QlInterpreter.compile("sayHello();"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ sayHello() }"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ 1sayHello(); }"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ sayDigit(x); }"));
    }

    [Fact]
    public void UnknownFunctionFailsWhenRun()
    {
        // Compiling succeeds; the missing name surfaces only as a KeyNotFoundException during
        // exec.
        QlInterpreter interpreter = QlInterpreter.compile("{ noSuchFunction(); }");
        Assert.Throws<KeyNotFoundException>(() => interpreter.exec(new Environment(new QlTestFunctionRegister())));
    }
}
