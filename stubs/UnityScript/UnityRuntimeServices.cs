// Stand-in for UnityScript's runtime library (UnityScript.Lang): the dynamic call that compiled
// UnityScript code makes.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		// Calls the named method; one that returns IEnumerator on a MonoBehaviour runs as a coroutine.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object result = method.Invoke(target, args);
			MonoBehaviour owner = target as MonoBehaviour;
			if (result is IEnumerator && owner != null && scriptBaseType.IsInstanceOfType(owner))
				return owner.StartCoroutine((IEnumerator)result);
			return result;
		}
	}
}
