using System;
using System.IO;
using ProtoBuf;

public class ProtoSerialize
{	
	/// <summary>
	/// Serializes the specified obj.
	/// </summary>
	/// <returns>序列化后结果.</returns>
	/// <param name="obj">需要序列化的对象.</param>
	/// <typeparam name="T">序列化对象类型.</typeparam>
	public static byte[] Serialize<T>(object obj)
		
	{
		using (var ms = new MemoryStream())
		{
			//Serializer提供序列化和反序列化方法
			Serializer.Serialize<T>(ms, (T) obj);
			//创建一个byte[]内存块，将原buffer复制进内存块，返回buffer
			//这样做不会全部取出，只取出序列化部分的内存，而这里又不直接返回内存，防止不能继续写入
			var bytes = new byte[ms.Position];
			System.Array.Copy(ms.GetBuffer(), bytes, bytes.Length);
			return bytes;
		}	
	}
	
	/// <summary>
	/// Deserializes the specified serialization bytes.
	/// 反序列化
	/// </summary>
	/// <returns>The deserialize.</returns>
	/// <param name="serializationBytes">Serialization bytes.</param>
	/// <typeparam name="T">返回对象类型.</typeparam>
	public static T Deserialize<T>(byte[] serializationBytes)
	{
		using (var ms = new MemoryStream(serializationBytes))
		{
			return Serializer.Deserialize<T>(ms);
		}
	}
}
