// Part of the stand-in for the Unity engine: the Android Java bridge. There is no device: each call is logged and recorded in EngineHost.AndroidCalls; calls return default(T), or a placeholder object when T is AndroidJavaObject.
using System.Linq;

namespace UnityEngine
{
	public sealed class AndroidCall
	{
		public string ClassName, Kind, Member;
		public object[] Args;
		public override string ToString() => ClassName + " " + Kind + " " + Member + "(" + string.Join(", ", (Args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")";
	}

	public class AndroidJavaObject
	{
		readonly string className;
		/// <summary>
		/// The placeholder argument is ignored.
		/// </summary>
		internal AndroidJavaObject(string className, bool placeholder) { this.className = className; }
		/// <summary>
		/// Unlike Unity, which creates a Java object through JNI, this stub only records the call,
		/// and it accepts any class name.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) : this(className, true) => Record("new", className, args);

		protected void Record(string kind, string member, object[] args)
		{
			var c = new AndroidCall { ClassName = className, Kind = kind, Member = member, Args = args };
			EngineHost.AndroidCalls.Add(c);
			Debug.Log("Android bridge: " + c);
		}
		T Result<T>(string kind, string member, object[] args)
		{
			Record(kind, member, args);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member, true) : default;
		}

		public void Call(string methodName, params object[] args) => Record("Call", methodName, args);
		public T Call<T>(string methodName, params object[] args) => Result<T>("Call", methodName, args);
		public void CallStatic(string methodName, params object[] args) => Record("CallStatic", methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Result<T>("CallStatic", methodName, args);
		public T GetStatic<T>(string fieldName) => Result<T>("GetStatic", fieldName, null);
		public override string ToString() => "AndroidJavaObject(" + className + ")";
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) => Record("class", className, null);
	}
}
