// Stand-in for the Unity engine's Java bridge (UnityEngine.AndroidJavaObject): a call goes to the
// stub plugin registered for that Java class name (stubs/Plugins); plugins answer the game with
// UnitySendMessage, which arrives at the start of the next frame, as on a device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>Stub plugins by Java class name: each gets the method name and the arguments.</summary>
		public static readonly Dictionary<string, Action<string, object[]>> plugins = new Dictionary<string, Action<string, object[]>>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Action<string, object[]> plugin;
			if (!plugins.TryGetValue(className, out plugin)) throw new InvalidOperationException("no Java class " + className);
			plugin(methodName, args);
		}

		/// <summary>What a Java plugin uses to answer: SendMessage on the named object, next frame.</summary>
		public static void UnitySendMessage(string objectName, string methodName, string message)
		{
			Engine.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go != null) go.SendMessage(methodName, message);
			});
		}
	}
}
