// Stand-in for Unity's JsonUtility: JSON over the serialized fields (public, or marked
// [SerializeField]) of plain classes, with lists, arrays and nested [Serializable] classes. Not
// Unity; it hands the JSON text itself to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    /// <summary>
    /// Turns objects into System.Text.Json nodes and back by reflection over serialized fields, so
    /// spacing and escaping follow that library.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToNode(obj).ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

        public static T FromJson<T>(string json) => (T)FromNode(JsonNode.Parse(json), typeof(T));

        private static JsonNode ToNode(object value)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return JsonSerializer.SerializeToNode(value, type);
            }
            if (value is IList list)
            {
                return new JsonArray(list.Cast<object>().Select(ToNode).ToArray());
            }
            // Any class is written field by field, whether or not it is marked [Serializable],
            // whereas Unity leaves out fields whose class lacks that attribute.
            JsonObject node = new JsonObject();
            foreach (FieldInfo field in Engine.SerializedFields(type))
            {
                node[field.Name] = ToNode(field.GetValue(value));
            }
            return node;
        }

        private static object FromNode(JsonNode node, Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return node.Deserialize(type);
            }
            if (node is JsonArray array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonNode item in array)
                {
                    list.Add(FromNode(item, element));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array items = Array.CreateInstance(element, list.Count);
                list.CopyTo(items, 0);
                return items;
            }
            object result = Activator.CreateInstance(type, true);
            foreach (FieldInfo field in Engine.SerializedFields(type))
            {
                if (node[field.Name] is JsonNode value)
                {
                    field.SetValue(result, FromNode(value, field.FieldType));
                }
            }
            return result;
        }
    }
}
