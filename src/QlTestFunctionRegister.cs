/*
 * Registers script functions by reflection: the public methods of CallbackTest whose names start
 * with say or run, and every public method of ExternalInterfaceTest. Each is wrapped so that a
 * call invokes the method on the instance the Environment holds for its declaring type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class QlTestFunctionRegister : QlFunctionDict
{
    private IDictionary<string, QlFunction> functionMap = new Dictionary<string, QlFunction>();

    public QlTestFunctionRegister()
    {
        MethodInfo[] methodList = typeof(CallbackTest).GetMethods();

        foreach (MethodInfo method in methodList)
        {
            string methodName = method.Name;
            if (methodName.StartsWith("say") || methodName.StartsWith("run"))
            {
                QlFunctionImplTest function = new QlFunctionImplTest(method);

                // Keyed by name only, so methods sharing a name overwrite each other and the last
                // one enumerated wins.
                functionMap[method.Name] = function;
            }
        }

        methodList = typeof(ExternalInterfaceTest).GetMethods();
        foreach (MethodInfo method in methodList)
        {
            QlFunctionImplTest function = new QlFunctionImplTest(method);

            functionMap[method.Name] = function;
        }
    }

    public QlFunction getFunction(string s)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer.
        return functionMap[s];
    }
}

internal class QlFunctionImplTest : QlFunction
{
    private MethodInfo method;

    public QlFunctionImplTest(MethodInfo method)
    {
        this.method = method;
    }

    public void run(Environment env, List<object> args)
    {
        object target = env.getProperty(method.DeclaringType);

        try
        {
            // Arguments arrive as parsed, ints and QlBlocks, and must match the parameters in
            // count and type or Invoke throws; that error, like one thrown inside the method, is
            // wrapped with the method name.
            method.Invoke(target, args.ToArray());
        }
        catch (Exception e)
        {
            throw new Exception("ql脚本回调异常{" + method.Name + "}", e);
        }
    }
}
