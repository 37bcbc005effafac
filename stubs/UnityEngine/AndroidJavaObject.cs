// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaRunnable); the Java side it reaches is the stand-in in AndroidJavaSide.cs.
using System;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	// What a Java exception (class not found, no such method...) becomes on the C# side.
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	public class AndroidJavaObject
	{
		// The Java class, and the Java object (null for an AndroidJavaClass).
		internal JavaClass javaClass;
		internal JavaObject javaObject;

		public AndroidJavaObject(string className, params object[] args)
		{
			javaClass = JavaVM.FindClass(className);
			javaObject = javaClass.New(ToJava(args));
		}

		internal AndroidJavaObject(JavaObject obj)
		{
			javaClass = obj.javaClass;
			javaObject = obj;
		}

		internal AndroidJavaObject()
		{
		}

		public void Call(string methodName, params object[] args)
		{
			javaObject.Call(methodName, ToJava(args));
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(javaObject.Call(methodName, ToJava(args)));
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return FromJava<ReturnType>(javaClass.CallStatic(methodName, ToJava(args)));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return FromJava<FieldType>(javaClass.GetStatic(fieldName));
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
			javaObject.fields[fieldName] = ToJava(val);
		}

		public override string ToString()
		{
			return javaObject != null ? javaObject.ToString() : "class " + javaClass.name;
		}

		// C# values cross as they are (strings, numbers, proxies, runnables); an AndroidJavaObject
		// crosses as the Java object it holds.
		internal static object ToJava(object val)
		{
			AndroidJavaObject obj = val as AndroidJavaObject;
			return obj != null ? obj.javaObject : val;
		}

		internal static object[] ToJava(object[] args)
		{
			object[] result = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				result[i] = ToJava(args[i]);
			return result;
		}

		internal static object FromJava(object val)
		{
			JavaObject obj = val as JavaObject;
			return obj != null ? new AndroidJavaObject(obj) : val;
		}

		internal static T FromJava<T>(object val)
		{
			if (val == null)
				return default(T);
			return (T)FromJava(val);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			javaClass = JavaVM.FindClass(className);
		}
	}

	// A C# object that implements a Java interface: the Java side calls Invoke with the method's
	// name, and Invoke calls the public C# method of that name whose parameters take the arguments.
	public class AndroidJavaProxy
	{
		internal readonly string javaInterfaceName;

		public AndroidJavaProxy(string javaInterface)
		{
			javaInterfaceName = javaInterface;
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			object[] csArgs = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				csArgs[i] = AndroidJavaObject.FromJava(args[i]);
			foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (method.Name != methodName || !Takes(method.GetParameters(), csArgs))
					continue;
				object result = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, csArgs, null);
				return result as AndroidJavaObject;
			}
			throw new AndroidJavaException("No such proxy method: " + GetType() + "." + methodName + " (" + javaInterfaceName + ")");
		}

		private static bool Takes(ParameterInfo[] parameters, object[] args)
		{
			if (parameters.Length != args.Length)
				return false;
			for (int i = 0; i < args.Length; i++)
			{
				Type type = parameters[i].ParameterType;
				if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i]))
					return false;
			}
			return true;
		}

		public override string ToString()
		{
			return "proxy " + GetType().Name + " implementing " + javaInterfaceName;
		}
	}
}
