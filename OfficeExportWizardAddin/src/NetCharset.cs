/*
 * Declares charsetMap, one static Hashtable field visible across the assembly.
 */
using System.Collections;

internal class NetCharset
{
	internal static Hashtable charsetMap;
}
