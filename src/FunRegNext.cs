/*
 * Maps each public method name of FuntionListNext, including object's inherited ones, to a
 * Fun_Invoke wrapper. Instance() builds one shared registry on first use.
 */
using System.Collections.Generic;
		
public class FunRegNext : QlFunctionDict
{
	
		private IDictionary<string, QlFunction> functionMap = new Dictionary<string, QlFunction>();
		
		private static FunRegNext mInstance;
		public FunRegNext()
		{
			System.Reflection.MethodInfo[] methods = typeof(FuntionListNext).GetMethods();
		    foreach (var method in methods)
            {
				Fun_Invoke function = new Fun_Invoke(method);
				functionMap[method.Name] = function;
			}
		}
		
		public static FunRegNext Instance()
		{
			if(mInstance == null)
			{
				mInstance = new FunRegNext();
			}
			return mInstance;
		}
		public QlFunction getFunction(string s)
		{
			// Looking up a name that was never registered throws KeyNotFoundException.
			return functionMap[s];
		}
}
