/*
 * Declares three shared static fields: a list, an exception and a string.
 */
using System;
using System.Collections;

internal class ManagedObjects
{
	public static ArrayList table;
	public static Exception ex;
	public static String pd;
}
