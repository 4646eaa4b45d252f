// Stand-in of the Android device that Unity's AndroidJavaClass and AndroidJavaObject reach:
// each object keeps the calls made on it, and startActivity records the intent it is given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Keep(methodName, args);
            if (methodName == "startActivity")
            {
                Engine.Record("intent: " + args[0]);
            }
        }

        /// <summary>an intent's setters answer the intent itself, as Android's do</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Keep(methodName, args);
            return this is ReturnType self ? self : default;
        }

        /// <summary>Intent's ACTION_ and EXTRA_ constants as Android spells them; UnityPlayer's currentActivity</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value;
            if (fieldName.StartsWith("ACTION_"))
            {
                value = "android.intent.action." + fieldName.Substring(7);
            }
            else if (fieldName.StartsWith("EXTRA_"))
            {
                value = "android.intent.extra." + fieldName.Substring(6);
            }
            else
            {
                value = new AndroidJavaObject(className + "." + fieldName);
            }
            return (FieldType)value;
        }

        /// <summary>Intent.createChooser: a new intent holding the target and the title</summary>
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            AndroidJavaObject made = new AndroidJavaObject(className);
            made.Keep(methodName, args);
            return (ReturnType)(object)made;
        }

        void Keep(string methodName, object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args.Select(arg => arg is string[] many ? string.Join(" ", many) : arg is AndroidJavaObject inner ? "{" + inner + "}" : arg)) + ")");
        }

        public override string ToString()
        {
            return className + " " + string.Join(" ", calls);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
