/*
 * Console entry point that compiles and runs test scripts against one shared Environment. The
 * scripts cover single calls, block arguments, CR LF, lone CR and lone LF line endings, an extra
 * integer argument and a two-way branch.
 */
using System;

public class QlInterpreterTest
{
    public static void Main(string[] args)
    {
        string[] script = new string[]{
     "{ sayHello(); }",
                        "{ sayDigit(20); }",
                        "{ runBlock({sayDigit(20);}); }",
                        "{ \r\nrunBlock({ \r\n sayDigit(20); \r\n}); }",
                        "{ \rrunBlock({ \r sayDigit(20); \r}); }",
                        "{ \nrunBlock({ \n sayDigit(20); \n}); }",
                        "{ \nrunBlockWithDigit({ \n sayDigit(20); \n},   21); }",
                        "{   \n testConditionBranch(0,{sayDigit(1);},{sayHello();});  }"
        };

        Environment env = new Environment(new QlTestFunctionRegister());
        // Instances are keyed by type because each registered function looks up its target object
        // by the method's declaring type.
        env.setProperty(typeof(CallbackTest), new CallbackTest());
        env.setProperty(typeof(ExternalInterfaceTest), new ExternalInterfaceTest());

        foreach (string scr in script)
        {
            try
            {
                QlInterpreter interpreter = QlInterpreter.compile(scr);
                interpreter.exec(env);
            }
            catch (Exception ex)
            {
                // Rethrows with the failing script's text attached; the first failure ends the
                // whole run.
                throw new Exception("代码测试错误：" + scr, ex);
            }
        }
    }
}
