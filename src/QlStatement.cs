/*
 * One parsed call: a function name plus its integer and QlBlock arguments, resolved by name when
 * it is called.
 */
using System.Collections.Generic;

public class QlStatement : QlObject, QlCode
{
    private string functionName;

    private List<object> args = new List<object>();

    public virtual void addArg(object arg)
    {
        args.Add(arg);
    }

    public virtual string FunctionName
    {
        set
        {
            functionName = value;
        }
    }

    public void call()
    {
        // Env is set only while QlInterpreter.exec runs, so calling a statement outside exec fails
        // on a null environment.
        Environment env = QlInterpreter.Env;

        QlFunction function = env.getFunction(functionName);

        function.run(env, args);
    }
}
