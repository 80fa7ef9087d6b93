/*
 * Names three property-list formats as enum constants: Auto, Binary and Xml.
 */
using System.Security.Cryptography;

namespace PlistCS
{
	public enum plistType
	{
		Auto,
		Binary,
		Xml
	}
}
