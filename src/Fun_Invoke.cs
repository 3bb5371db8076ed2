/*
 * Wraps a reflected method as a QlFunction. run takes the instance stored in the Environment under
 * the method's declaring type, invokes the method with the arguments, and rethrows any failure
 * with the method's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

	 public class Fun_Invoke : QlFunction
	 {
	 	private System.Reflection.MethodInfo method;
   	 	
		public Fun_Invoke(System.Reflection.MethodInfo method)
		{
			this.method = method;
		}
		
	    public void run(Environment env, List<object> args)
        {
        	object classObj = env.getProperty(method.DeclaringType);
            try
            {
            	method.Invoke(classObj, args.ToArray());
            }
            catch (Exception e)
            {
            	throw new Exception("Error:" +  method.Name + "}", e);
            }
        }
        

 }
