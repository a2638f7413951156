/*
 * Keeps one XmlSerializer per type, keyed by full type name in a static Hashtable. Lookup and
 * insertion both run under the lock, so concurrent first requests for a type create and store only
 * one serializer.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace XmlUtil
{
	internal class SerializerCache
	{
		static Hashtable hash = new Hashtable();

		public SerializerCache()
		{
		}

		public static XmlSerializer GetSerializer(Type type)
		{
			XmlSerializer xmlser = null;
			lock (hash) 
			{
				xmlser = hash[type.FullName] as XmlSerializer;
				if (xmlser == null)
				{
					xmlser = new XmlSerializer(type);
					hash[type.FullName] = xmlser;
				}
			}

			return xmlser;
		}
	}
}
