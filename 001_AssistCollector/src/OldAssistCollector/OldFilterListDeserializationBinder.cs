/*
 * Limits which types binary deserialization of the stored filter list may create. Each requested
 * type is resolved and then checked against a short allow-list, and anything else raises
 * SerializationException. listImport3 passes an instance of this binder when it loads Filter.dat.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace OldAssistCollector
{
	/// <summary>
	/// ACのFilterListバイナリ用のデシリアライザ変換テーブル
	/// </summary>
	public class OldFilterListDeserializationBinder : SerializationBinder
	{
		/// <summary>
		/// 型名から型を解決する
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			switch (Assembly.GetEntryAssembly().GetName().Version.ToString())
			{
				default:
					// The bare type name is tried first, then the assembly-qualified name. The
					// false argument makes the second lookup return null instead of throwing.
					Type type = Type.GetType(typeName) ?? Type.GetType(typeName + ", " + assemblyName, false);
					if (type == null || !isFilterListType(type))
					{
						throw new SerializationException(string.Format("Unexpected type in filter list data: {0}, {1}", typeName, assemblyName));
					}
					return type;
			}
		}

		/// <summary>
		/// FilterListバイナリに含まれる型かどうかを判定する
		/// </summary>
		private static bool isFilterListType(Type type)
		{
			// An array is judged by its element type, so OldFilter[] passes and object[] does not.
			if (type.IsArray)
			{
				return isFilterListType(type.GetElementType());
			}
			if (type.IsGenericType)
			{
				// List<T> is the only generic type accepted, and only when every type argument
				// passes. For example, List<OldFilter> passes but Dictionary<string, OldFilter>
				// fails.
				if (type.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>)) return false;
				foreach (Type arg in type.GetGenericArguments())
				{
					if (!isFilterListType(arg)) return false;
				}
				return true;
			}
			return type == typeof(OldFilterList) || type == typeof(OldFilter) ||
				type.IsPrimitive || type == typeof(string) || type == typeof(DateTime);
		}
	}
}
