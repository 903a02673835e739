/*
 * Static logging entry points that take an object, JSON text or a JsonBase, optionally with a
 * name; the class derives from ScriptableObject but holds no state.
 */
using UnityEngine;

namespace JsonViewer
{
    public class Log : ScriptableObject
    {
        public static void RecordObject(object objectToSerialize)
        { }

        public static void RecordObject(string name, object objectToSerialize)
        {

        }

        public static void Record(JsonBase jsonBase)
        { }
        public static void Record(string jsonString)
        { }

        public static void Record(string name, string jsonString)
        {

        }
    }
}
