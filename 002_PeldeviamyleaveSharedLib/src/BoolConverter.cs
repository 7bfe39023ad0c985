using System;
using Newtonsoft.Json;

namespace Peldevia.myleave.SharedLib
{
	/// <summary>
	/// Writes bools as 1 or 0. Reading gives false only for a null value, the text "False" or the
	/// 0 it writes; any other value gives true.
	/// </summary>
	public class BoolConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var boolValue = (bool)value;
			var intValue = boolValue ? 1 : 0;
			writer.WriteValue(intValue);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.Value == null || reader.Value.ToString() == "False" || reader.Value.ToString() == "0")
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(bool);
		}
	}
}
