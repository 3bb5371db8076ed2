/*
 * Pairs a function dictionary with a property map. Fun_Invoke fetches each method's target
 * instance from this map, keyed by the method's declaring type.
 */
using System;
using System.Collections.Generic;

public class Environment
{
	private QlFunctionDict functionDict;
		private IDictionary<object, object> properties = new Dictionary<object, object>();

		public Environment(QlFunctionDict functionDict)
		{
			this.functionDict = functionDict;
		}

		public virtual QlFunction getFunction(string functionName)
		{
			return functionDict.getFunction(functionName);
		}

		public virtual void setProperty(object key, object value)
		{
			properties[key] = value;
		}

		public virtual object getProperty(object key)
		{
			// This is a dictionary indexer, so a key that was never set throws
			// KeyNotFoundException.
			return properties[key];
		}
}
