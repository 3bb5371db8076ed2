/*
 * Maps the name of each public method of FuntionListFront, including those inherited from object,
 * to a Fun_Invoke wrapper. Instance() creates one shared registry on its first call.
 */
using System.Collections.Generic;
		
public class FunRegFront : QlFunctionDict
{
	
		private IDictionary<string, QlFunction> functionMap = new Dictionary<string, QlFunction>();
		
		private static FunRegFront mInstance;
		public FunRegFront()
		{
			System.Reflection.MethodInfo[] methods = typeof(FuntionListFront).GetMethods();
		    foreach (var method in methods)
            {
				Fun_Invoke function = new Fun_Invoke(method);
				// Overloads share a name, so the last one reflected wins.
				functionMap[method.Name] = function;
			}
		}
		
		public static FunRegFront Instance()
		{
			if(mInstance == null)
			{
				mInstance = new FunRegFront();
			}
			return mInstance;
		}
		public QlFunction getFunction(string s)
		{
			return functionMap[s];
		}
}
