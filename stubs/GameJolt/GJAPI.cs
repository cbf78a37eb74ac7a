// Stand-in for the Game Jolt API, a sign-in and trophy service, which is not rebuilt: no user
// signs in and nothing goes over the network. An achieved trophy is remembered for the run and
// printed once.
using System;
using System.Collections.Generic;

public static class GJAPI
{
	public static class Trophies
	{
		static HashSet<string> achieved = new HashSet<string>();
		public static void Add(string trophy)
		{
			if (achieved.Add(trophy)) Console.WriteLine("Trophy achieved: " + trophy);
		}
	}
}

public static class GJAPIHelper
{
	public static class Users { public static void DismissLogin() { } }
	public static class Trophies { public static void DismissTrophies() { } }
}
