using System;
using System.Collections.Generic;
using Xunit;

// The item-script interpreter, as QlInterpreterTest drives it and as QJFile compiles item scripts.
public class QlInterpreterTests
{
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
        env.setProperty(typeof(CallbackTest), callback);
        env.setProperty(typeof(ExternalInterfaceTest), new ExternalInterfaceTest());
        QlInterpreter.compile(script).exec(env);
        return callback.calls;
    }

    [Fact]
    public void GivenTestScriptsAllRun()
    {
        QlInterpreterTest.Main(new string[0]);
    }

    [Fact]
    public void StatementsBlocksAndBranchesRunInOrder()
    {
        Assert.Equal(new[] { "20", "21" }, Run("{ \r\nrunBlockWithDigit({ \n sayDigit(20); \n},   21); }"));
        Assert.Equal(new[] { "hello", "-5" }, Run("{ sayHello(); sayDigit(-5); }"));
        Assert.Equal(new[] { "1" }, Run("{ testConditionBranch(1,{sayDigit(1);},{sayHello();}); }"));
        Assert.Equal(new[] { "hello" }, Run("{ testConditionBranch(0,{sayDigit(1);},{sayHello();}); }"));
    }

    [Fact]
    public void MalformedScriptsFailToCompile()
    {
        Assert.Throws<Exception>(() => QlInterpreter.compile("sayHello();"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ sayHello() }"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ 1sayHello(); }"));
        Assert.Throws<Exception>(() => QlInterpreter.compile("{ sayDigit(x); }"));
    }

    [Fact]
    public void UnknownFunctionFailsWhenRun()
    {
        QlInterpreter interpreter = QlInterpreter.compile("{ noSuchFunction(); }");
        Assert.Throws<KeyNotFoundException>(() => interpreter.exec(new Environment(new QlTestFunctionRegister())));
    }
}
