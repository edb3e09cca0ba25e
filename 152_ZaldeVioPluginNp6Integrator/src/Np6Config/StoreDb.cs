/*
 * Declares StoreDb as a public type with no fields or properties.
 */
using System.Xml.Serialization;

namespace ZaldeVio.Plugin.Np6Integrator.Np6Config
{
	public class StoreDb
	{
	}
}
