/*
 * Maps each public method name of FuntionList, inherited object methods included, to a Fun_Invoke
 * wrapper. Instance() creates the single shared registry on first use.
 */
using System.Collections.Generic;
		
public class Fun_Register : QlFunctionDict
{
	
		private IDictionary<string, QlFunction> functionMap = new Dictionary<string, QlFunction>();
		
		private static Fun_Register mInstance;
		public Fun_Register()
		{
			System.Reflection.MethodInfo[] methods = typeof(FuntionList).GetMethods();
		    foreach (var method in methods)
            {
				Fun_Invoke function = new Fun_Invoke(method);
				// A repeated name overwrites the earlier entry, so only the last overload is
				// callable.
				functionMap[method.Name] = function;
			}
		}
		
		public static Fun_Register Instance()
		{
			if(mInstance == null)
			{
				mInstance = new Fun_Register();
			}
			return mInstance;
		}
		public QlFunction getFunction(string s)
		{
			return functionMap[s];
		}
}
