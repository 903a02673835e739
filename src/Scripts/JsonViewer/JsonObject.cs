/*
 * Wraps a parsed JSON object, the Dictionary<string, object> MiniJSON yields, and reads values by
 * key. The typed getters fall back to a default when the key is absent or its value is null.
 * TryGetJsonObject and TryGetJsonArray pass the inner dictionary or list by reference to new
 * JsonObject or JsonArray instances, and the array getters delegate to JsonArray's CastTo methods.
 * Serialize turns the dictionary back into JSON text through MiniJSON.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JsonViewer
{
    public class JsonObject
    {

        public Dictionary<string, object> jsonDict = new Dictionary<string, object>();
        /// <summary>
        /// Cleared only when parsing throws; isValid also reports false when the parsed text was
        /// not an object.
        /// </summary>
        private bool _isValid = true;

        public JsonObject()
        {
            jsonDict = new Dictionary<string, object>();
        }

        public JsonObject(string jsonString)
        {
            try
            {
                // If Deserialize throws, jsonDict keeps the empty dictionary from its field
                // initializer, so the getters still return defaults. A successful parse of array
                // text leaves jsonDict null through the as cast.
                jsonDict = MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
            }
            catch (System.Exception)
            {
                _isValid = false;
            }
        }
        public JsonObject(Dictionary<string, object> jsonDict)
        {
            this.jsonDict = jsonDict;
        }

        public bool isValid
        {
            get
            {
                if (!_isValid)
                {
                    return false;
                }
                if (jsonDict == null)
                {
                    return false;
                }

                return true;
            }
        }
        //JsonObject->JsonString
        public string Serialize()
        {
            return Serialize(jsonDict);
        }

        public static string Serialize(Dictionary<string, object> jsonDict)
        {
            return MiniJSON.Json.Serialize(jsonDict);
        }

        public string GetString(string key, string defaultString = "")
        {
            if (CheckKey(key))
            {
                defaultString = jsonDict[key].ToString();
            }
            return defaultString;
        }

        public int GetInt(string key, int defaultInt = 0)
        {
            if (CheckKey(key))
            {
                // A failed TryParse overwrites the default with 0, so a non-numeric value gives 0,
                // not the caller's default.
                int.TryParse(jsonDict[key].ToString(), out defaultInt);
            }
            return defaultInt;
        }

        public float GetFloat(string key, float defaultFloat = 0)
        {
            if (CheckKey(key))
            {
                float.TryParse(jsonDict[key].ToString(), out defaultFloat);
            }
            return defaultFloat;
        }

        public bool GetBool(string key, bool defaultBool = false)
        {
            // Accepts true or false text first, then treats integer 1 as true and any other
            // integer as false. A present value that matches neither gives false.
            if (CheckKey(key) && !bool.TryParse(jsonDict[key].ToString(), out defaultBool))
            {
                int intValue = 0;
                if (int.TryParse(jsonDict[key].ToString(), out intValue))
                {
                    defaultBool = (intValue == 1) ? true : false;
                }
            }
            return defaultBool;
        }


        public bool TryGetJsonObject(string key, out JsonObject jsonObject)
        {
            // Assigned before any check, so on failure the caller still gets an empty, usable
            // object instead of null.
            jsonObject = new JsonObject();
            if (CheckKey(key))
            {
                Dictionary<string, object> jsonDict = this.jsonDict[key] as Dictionary<string, object>;

                if (jsonDict != null)
                {
                    jsonObject = new JsonObject(jsonDict);
                    return true;
                }
            }

            return false;
        }

        private bool CheckKey(string key)
        {
            // Treats a null dictionary, a missing key and a JSON null value alike as absent.
            return jsonDict != null && jsonDict.ContainsKey(key) && jsonDict[key] != null;
        }

        public bool TryGetJsonArray(string key, out JsonArray jsonArray)
        {
            if (CheckKey(key))
            {
                List<object> array = jsonDict[key] as List<object>;
                if (array != null)
                {
                    jsonArray = new JsonArray(array);
                    return true;
                }
            }

            // On failure the out value is an empty array, never null.
            jsonArray = new JsonArray();
            return false;
        }

        /// <summary>
        /// A missing key or a non-array value, such as a number, gives an empty array.
        /// </summary>
        public string[] GetStringArray(string key)
        {
            JsonArray jsonArray;
            if (TryGetJsonArray(key, out jsonArray))
            {
                return jsonArray.CastToStringArray();
            }

            return new string[0];
        }

        public int[] GetIntArray(string key)
        {
            JsonArray jsonArray;
            if (TryGetJsonArray(key, out jsonArray))
            {
                return jsonArray.CastToIntArray();
            }
            return new int[0];
        }

        public float[] GetFloatArray(string key)
        {
            JsonArray jsonArray;
            if (TryGetJsonArray(key, out jsonArray))
            {
                return jsonArray.CastToFloatArray();
            }
            return new float[0];
        }



        public List<JsonObject> GetJsonObjectList(string key)
        {
            JsonArray jsonArray;
            if (TryGetJsonArray(key, out jsonArray))
            {
                return jsonArray.CastToJsonObjectList();
            }
            return new List<JsonObject>();
        }
    }
}
