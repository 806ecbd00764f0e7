/*
 * Static fields shared process-wide: a string set, a string list, two strings and a lock object.
 */
using System;
using System.Collections.Generic;

public static class Global
{
	/// <summary>
	/// Adding a string already present leaves the set unchanged, unlike the list below.
	/// </summary>
	public static HashSet<string> listbackup = new HashSet<string>();
	public static List<String> g_arrDefBackupsetItems = new List<string>();
	/// <summary>
	/// Both strings start as null until assigned.
	/// </summary>
	public static string g_lLMD4BSD;
	public static string g_CurrentProfile;
	public static Object syncLock = new Object();
}
