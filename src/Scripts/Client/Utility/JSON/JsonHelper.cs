/*
 * Two JSON tools: a Unity JsonUtility route to and from typed objects, and JsonNodeParser, which
 * turns the loose objects MiniJSON produces into a tree for re-serialising or pretty-printing. The
 * JsonNodeParser constructor classifies a value and recursively builds child nodes for objects and
 * arrays. It stamps each child with its position and whether it is last, and increases the depth.
 * Beautify then walks that tree, using depth for indentation and isLast to decide commas, while
 * Minify ignores the tree and re-serialises the original value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

public class JsonBase
{
    /// <summary>
    /// JsonUtility serialises the runtime subclass's serialisable fields, not just JsonBase.
    /// </summary>
    public string ToJson()
    {
        return JsonUtility.ToJson(this);
    }
}

public class JsonHelper
{
    public static List<T> GetJsonArray<T>(string json)
    {
        // JsonUtility cannot read a top-level array, so the text is wrapped as the "array" field
        // of Wrapper. That key must match the field name below.
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array.ToList();
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }

    public class JsonNodeParser
    {
        public enum NodeType
        {
            UNKNOWN,
            STRING,
            NUMBER,
            BOOL,
            JSON_OBJECT,
            JSON_ARRAY
        }
        /// <summary>
        /// Set by the parent node. The root keeps -1 and isLast true, so it never gets a trailing
        /// comma.
        /// </summary>
        public int index = -1;
        public bool isLast = true;
        private NodeType nodeType;
        private object o;
        private int layer;
        private List<JsonNodeParser> jsonNodeParsers = new List<JsonNodeParser>();
        private string key = string.Empty;

        public JsonNodeParser(string key, object o, int layer = 0)
        {
            this.layer = layer;
            this.key = key;
            this.o = o;
            if (o == null)
            {
                nodeType = NodeType.UNKNOWN;
            }
            else
            {
                // Exact type matches only, covering the shapes MiniJSON yields. Null or any other
                // type stays UNKNOWN, the enum default, and prints as null.
                Type type = o.GetType();
                if (type == typeof(int) ||
                    type == typeof(float) ||
                    type == typeof(double) ||
                    type == typeof(long))
                {
                    nodeType = NodeType.NUMBER;
                }
                else if (type == typeof(string))
                {
                    nodeType = NodeType.STRING;
                }
                else if (type == typeof(bool))
                {
                    nodeType = NodeType.BOOL;
                }
                else if (type == typeof(Dictionary<string, object>))
                {
                    nodeType = NodeType.JSON_OBJECT;
                }
                else if (type == typeof(List<object>))
                {
                    nodeType = NodeType.JSON_ARRAY;
                }

                // Children are created eagerly, one layer deeper, so the whole subtree is built at
                // construction time.
                if (nodeType == NodeType.JSON_OBJECT)
                {
                    jsonNodeParsers = new List<JsonNodeParser>();
                    var jsonObject = new JsonViewer.JsonObject((Dictionary<string, object>)o);
                    if (jsonObject.isValid)
                    {
                        var index = 0;
                        foreach (var item in jsonObject.jsonDict)
                        {
                            var j = new JsonNodeParser(item.Key, item.Value, layer + 1);
                            j.index = index++;
                            // index has already been incremented, so the count equals it only for
                            // the final entry.
                            j.isLast = jsonObject.jsonDict.Count == index;
                            jsonNodeParsers.Add(j);
                        }
                    }
                }

                if (nodeType == NodeType.JSON_ARRAY)
                {
                    jsonNodeParsers = new List<JsonNodeParser>();
                    var jsonArray = new JsonViewer.JsonArray((List<object>)o);
                    int index = 0;
                    foreach (var item in jsonArray.jsonList)
                    {
                        var j = new JsonNodeParser(string.Empty, item, layer + 1);
                        j.index = index++;
                        j.isLast = jsonArray.jsonList.Count == index;
                        jsonNodeParsers.Add(j);
                    }
                }
            }
        }

        /// <summary>
        /// Serialises the original object, so the result does not depend on the child nodes.
        /// </summary>
        public string Minify()
        {
            return Json.Serialize(o);
        }

        /// <summary>
        /// Each node starts on a new line indented 4 spaces per layer. {"a":1,"b":[true]} gives
        /// "\n{", "\n    \"a\": 1,", "\n    \"b\": [", "\n        true", "\n    ]" and "\n}". Array
        /// items and empty keys print without a key prefix.
        /// </summary>
        public string Beautify()
        {
            string beautify = "\n";
            for (int i = 0; i < layer * 4; i++)
            {
                beautify += " ";
            }
            beautify += !string.IsNullOrEmpty(key) ? string.Format("\"{0}\": ", key) : string.Empty;

            switch (nodeType)
            {
                case NodeType.STRING:
                    beautify += string.Format("\"{0}\"", o.ToString());
                    break;
                case NodeType.NUMBER:
                    beautify += string.Format("{0}", o.ToString());
                    break;
                case NodeType.BOOL:
                    beautify += string.Format("{0}", (bool)o ? "true" : "false");
                    break;
                case NodeType.JSON_OBJECT:
                    beautify += "{";
                    foreach (var item in jsonNodeParsers)
                    {
                        beautify += item.Beautify();
                    }
                    beautify += "\n";
                    for (int i = 0; i < layer * 4; i++)
                    {
                        beautify += " ";
                    }
                    beautify += "}";
                    break;
                case NodeType.JSON_ARRAY:
                    beautify += "[";
                    foreach (var item in jsonNodeParsers)
                    {
                        beautify += item.Beautify();
                    }
                    beautify += "\n";
                    for (int i = 0; i < layer * 4; i++)
                    {
                        beautify += " ";
                    }
                    beautify += "]";
                    break;
                default:
                    beautify += "null";
                    break;
            }

            // A comma goes after every child except the last one of its parent.
            if (!isLast)
            {
                beautify += ",";
            }
            return beautify;
        }
    }
}
