/*
 * Wraps a parsed JSON array, the List<object> MiniJSON produces, and reads elements by index as
 * strings, numbers, booleans or nested objects. An index outside the list, or a null list, gives
 * the caller's default. Each typed getter converts the element through ToString and parsing, and
 * the CastTo methods build whole typed collections by calling those getters for every index.
 * JsonObject hands its array values to this class through the List constructor.
 */
using System.Collections.Generic;

namespace JsonViewer
{
    /// <summary>
    /// Array
    /// </summary>
    public class JsonArray
    {
        public List<object> jsonList = new List<object>();

        public JsonArray()
        {
            jsonList = new List<object>();
        }

        public JsonArray(string jsonString)
        {
            // The as cast leaves jsonList null when the parsed value is not a list, for example
            // for object text; every reader checks for that.
            jsonList = MiniJSON.Json.Deserialize(jsonString) as List<object>;
        }
        public JsonArray(List<object> jsonList)
        {
            this.jsonList = jsonList;
        }

        private bool isContainsIndex(int index)
        {
            if (jsonList == null)
            {
                return false;
            }
            return index >= 0 && index < jsonList.Count;
        }

        public string GetString(int index, string defaultString = "")
        {
            if (isContainsIndex(index))
            {
                defaultString = jsonList[index].ToString();
            }
            return defaultString;
        }

        public int GetInt(int index, int defaultInt = 0)
        {
            if (isContainsIndex(index))
            {
                // TryParse writes its out argument even when it fails, so an element that parses
                // neither way yields 0 rather than the caller's default; a value of 3.5 also gives
                // 0.
                int.TryParse(jsonList[index].ToString(), out defaultInt);
            }
            return defaultInt;
        }

        public float GetFloat(int index, float defaultFloat = 0)
        {
            if (isContainsIndex(index))
            {
                float.TryParse(jsonList[index].ToString(), out defaultFloat);
            }
            return defaultFloat;
        }

        public bool GetBool(int index, bool defaultBool = false)
        {
            // A boolean element is read first; failing that, an integer 1 means true and any other
            // integer false. Once the index is valid, the caller's default is lost either way, so
            // "yes" gives false.
            if (isContainsIndex(index) && !bool.TryParse(jsonList[index].ToString(), out defaultBool))
            {
                int intValue = 0;
                if (int.TryParse(jsonList[index].ToString(), out intValue))
                {
                    defaultBool = (intValue == 1) ? true : false;
                }
            }
            return defaultBool;
        }

        public JsonObject GetJsonObject(int index)
        {

            if (isContainsIndex(index))
            {
                // Only dictionary elements become a JsonObject; strings, numbers or lists at this
                // index give null.
                Dictionary<string, object> jsonObject = jsonList[index] as Dictionary<string, object>;
                if (jsonObject != null)
                {
                    return new JsonObject(jsonObject);
                }
            }

            return null;
        }


        #region CastToArray
        public string[] CastToStringArray()
        {
            // Returns an empty array rather than null, so callers can iterate the result directly.
            if (jsonList == null || jsonList.Count == 0)
            {
                return new string[0];
            }
            var arrayString = new string[jsonList.Count];
            for (var i = 0; i < jsonList.Count; i++)
            {
                arrayString[i] = GetString(i);
            }
            return arrayString;
        }

        public int[] CastToIntArray()
        {
            if (jsonList == null || jsonList.Count == 0)
            {
                return new int[0];
            }

            var arrayInt = new int[jsonList.Count];
            for (var i = 0; i < jsonList.Count; i++)
            {
                arrayInt[i] = GetInt(i);
            }
            return arrayInt;
        }

        public float[] CastToFloatArray()
        {
            if (jsonList == null || jsonList.Count == 0)
            {
                return new float[0];
            }

            var arrayfloat = new float[jsonList.Count];
            for (var i = 0; i < jsonList.Count; i++)
            {
                arrayfloat[i] = GetFloat(i);
            }
            return arrayfloat;
        }

        public List<JsonObject> CastToJsonObjectList()
        {
            if (jsonList == null || jsonList.Count == 0)
            {
                return new List<JsonObject>();
            }

            // Non-object elements are skipped, so the result can be shorter than the list and its
            // positions need not match the source indices.
            var arrayfloat = new List<JsonObject>();
            for (var i = 0; i < jsonList.Count; i++)
            {
                var jsonObject = GetJsonObject(i);
                if (jsonObject != null)
                {
                    arrayfloat.Add(jsonObject);
                }
            }
            return arrayfloat;
        } 
        #endregion
    }
}
