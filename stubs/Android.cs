// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java side
// here, so a call on a Java object prints what was asked.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_className;

        public AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[android] " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>The static field's Java object, named after the field.</summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(fieldName);
        }
    }
}
