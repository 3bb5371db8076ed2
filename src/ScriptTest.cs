/*
 * Unity component that, on Start, compiles and runs a list of test scripts against a fresh
 * Environment holding CallbackTest and ExternalInterfaceTest instances. Besides the console test's
 * cases it covers two statements in one block, nested branches with several statements, and
 * branches with empty blocks.
 */
using System;
using UnityEngine;

public class ScriptTest : MonoBehaviour
{
    private string[] script = new string[]{
        "{ sayHello(); }",
        "{ sayDigit(20); }",
        "{ runBlock({sayDigit(20);}); }",
        "{ \r\nrunBlock({ \r\n sayDigit(20); \r\n}); }",
                        "{ \rrunBlock({ \r sayDigit(20); \r}); }",
                        "{ \nrunBlock({ \n sayDigit(20); \n}); }",
                        "{ \nrunBlockWithDigit({ \n sayDigit(20); \n},   21); }",
                        "{   \n testConditionBranch(0,{sayDigit(1);},{sayHello();});  }",
						"{sayDigit(1);sayDigit(2);}",
                        "{  testConditionBranch(1, { testConditionBranch(1, {sayHello();sayHello();},{}); sayHello();},{}); sayHello();}",
                        "{ testConditionBranch(1, {},{}); sayDigit(20);}"
	};

    private void Start()
    {
        Environment env = new Environment(new QlTestFunctionRegister());

        env.setProperty(typeof(CallbackTest), new CallbackTest());
        env.setProperty(typeof(ExternalInterfaceTest), new ExternalInterfaceTest());

        foreach (string scr in script)
        {
            try
            {
                // A failing script is caught and ignored, so the remaining scripts still run; the
                // only trace left is any log the parser wrote.
                QlInterpreter interpreter = QlInterpreter.compile(scr);
                interpreter.exec(env);
            }
            catch (Exception)
            {
            }
        }
    }

    private void Update()
    {
    }
}
