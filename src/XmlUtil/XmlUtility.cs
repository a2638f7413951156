using System.IO;

namespace XmlUtil
{
	/// <summary>
	/// Turns objects into XML strings and back, with the serializers of SerializerCache.
	/// </summary>
	public static class XmlUtility
	{
		public static string Obj2XmlStr(object obj)
		{
			using (StringWriter writer = new StringWriter())
			{
				SerializerCache.GetSerializer(obj.GetType()).Serialize(writer, obj);
				return writer.ToString();
			}
		}

		public static T XmlStr2Obj<T>(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return (T)SerializerCache.GetSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
