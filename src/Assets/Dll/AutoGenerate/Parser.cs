/*
 * Converts loosely typed values, such as those from a JSON dictionary or a database row, into a
 * requested type, with a fallback value instead of an error for missing or unparseable input.
 * JsonParse branches on the source object's own type, while DBParse turns every value into its
 * string form and parses that. Unsupported target types log an error and go on to a final null
 * conversion.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Parser {

	/// <summary>
	/// A missing key sends defaultValue through the same conversion, but a key that is present with
	/// a null value gives the type's zero value, not defaultValue.
	/// </summary>
	public static T JsonParse<T>(Dictionary<string, object> dict, string key, T defaultValue=default(T)){
		return JsonParse<T> ( dict.ContainsKey (key) ? dict [key] : (object)defaultValue);
	}

	public static T JsonParse<T>(object theObject){

		if(typeof(T) == typeof(int)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T)); 

			// Strings that fail TryParse give 0. Short, int, float and long go through
			// Convert.ToInt32, which rounds floats to the nearest even integer (2.5 becomes 2).
			// Any other type, double included, gives 0.
			int returnValue = 0;
			if(theObject is string == true)
				int.TryParse(theObject as string, out returnValue);
			else if( theObject is short || theObject is int || theObject is float || theObject is long)
				returnValue = Convert.ToInt32(theObject);
			else
				returnValue = 0;

			return (T)Convert.ChangeType( returnValue, typeof(T)); 
		}else if(typeof(T) == typeof(long)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T)); 

			long returnLong = 0;
			// Non-string values go through Convert.ToInt64, which throws for types it cannot
			// convert, unlike the int branch.
			if(theObject is string == true)
				long.TryParse(theObject as string, out returnLong);
			else
				returnLong = Convert.ToInt64(theObject);
			
			return (T)Convert.ChangeType( returnLong, typeof(T)); 
		}else if(typeof(T) == typeof(bool)){
			if( theObject == null )
				return (T)Convert.ChangeType( false , typeof(T));

			// A number counts as true only when it equals exactly 1, so 2 gives false.
			if( Common.IsNumber( theObject) )
				return (T)Convert.ChangeType( Convert.ToDouble(theObject) == 1 , typeof(T));

			// The string test ignores case, so "True", "TRUE" and "1" all give true, and "yes"
			// gives false.
			if( theObject is string )
				return (T)Convert.ChangeType(  (theObject as string).ToUpper() == "TRUE" || (theObject as string).ToUpper() == "1", typeof(T));

			return (T)Convert.ChangeType( theObject, typeof(T)); 
		}else if(typeof(T) == typeof(string)){
			if( theObject == null )
				return (T)Convert.ChangeType( string.Empty , typeof(T));

			if( Common.IsNumber( theObject) )
				return (T)Convert.ChangeType( theObject, typeof(T)); 

			return (T)Convert.ChangeType( theObject, typeof(T));
		}else if(typeof(T) == typeof(float)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T));

			float returnFloat = 0;
			if(theObject is string == true)
				float.TryParse(theObject as string, out returnFloat);
			else
				returnFloat = Convert.ToSingle(theObject);
			
			return (T)Convert.ChangeType( returnFloat, typeof(T)); 
		}else if(typeof(T) == typeof(List<object>)){
			if( theObject == null )
				return (T)Convert.ChangeType( new List<object>() , typeof(T));

			// An empty string stands in for an absent list. Any other value is passed to
			// Convert.ChangeType as it is, with no parsing.
			if( theObject as string == string.Empty )
				return (T)Convert.ChangeType( new List<object>() , typeof(T));

			return (T)Convert.ChangeType( theObject, typeof(T));
		}else if(typeof(T) == typeof(Dictionary<string, object>)){
			if( theObject == null )
				return (T)Convert.ChangeType( new Dictionary<string, object>() , typeof(T));

			if( theObject as string == string.Empty )
				return (T)Convert.ChangeType( new Dictionary<string, object>() , typeof(T));
			
			return (T)Convert.ChangeType( theObject, typeof(T));
		}else if(typeof(T) == typeof(DateTime)){
			if( theObject == null )
				return (T)Convert.ChangeType( DateTime.MinValue , typeof(T));
			
			if( theObject as string == string.Empty )
				return (T)Convert.ChangeType( DateTime.MinValue , typeof(T));

			DateTime returnValue = DateTime.MinValue;
			// A non-string object becomes null through "as string", so TryParse fails and the
			// result is DateTime.MinValue.
			DateTime.TryParse(theObject as string, out returnValue);
			return (T)Convert.ChangeType( returnValue, typeof(T)); 
		}else{
			Debug.LogError ("Not Support Data Type : " + typeof(T).ToString ());
		}
		// Convert.ChangeType of null gives null for reference targets and throws
		// InvalidCastException for value types.
		return (T)Convert.ChangeType( null, typeof(T));
	}

	/// <summary>
	/// Every branch here works from ToString, so a value such as "3.7" asked for as int fails
	/// int.TryParse and gives 0.
	/// </summary>
	public static T DBParse<T>(object theObject){
		
		if(typeof(T) == typeof(int)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			if( theObject.ToString() == string.Empty )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			int returnValue = 0;
			int.TryParse(theObject.ToString(), out returnValue);
			return (T)Convert.ChangeType( returnValue, typeof(T)); 
		}else if(typeof(T) == typeof(long)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			if( theObject.ToString() == string.Empty )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			long returnValue = 0;
			long.TryParse(theObject.ToString(), out returnValue);
			return (T)Convert.ChangeType( returnValue, typeof(T));
		}else if(typeof(T) == typeof(bool)){
			if( theObject == null )
				return (T)Convert.ChangeType( false , typeof(T));

			if( theObject.ToString() == string.Empty )
				return (T)Convert.ChangeType( false , typeof(T));;
			
			// Only the exact text "1" is true, so "true" gives false, unlike JsonParse.
			return (T)Convert.ChangeType(  theObject.ToString() == "1", typeof(T));
		}else if(typeof(T) == typeof(string)){
			if( theObject == null )
				return (T)Convert.ChangeType( string.Empty , typeof(T));
			
			// There is no empty-string check, because an empty string is already a valid result.
			return (T)Convert.ChangeType( theObject, typeof(T));
		}else if(typeof(T) == typeof(float)){
			if( theObject == null )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			if( theObject.ToString() == string.Empty )
				return (T)Convert.ChangeType( 0 , typeof(T));
			
			float returnValue = 0;
			float.TryParse(theObject.ToString(), out returnValue);
			return (T)Convert.ChangeType( returnValue, typeof(T)); 
		}else if(typeof(T) == typeof(DateTime)){
			if( theObject == null )
				return (T)Convert.ChangeType( DateTime.MinValue , typeof(T));
			
			if( theObject.ToString() == string.Empty )
				return (T)Convert.ChangeType( DateTime.MinValue , typeof(T));
			
			DateTime returnValue = DateTime.MinValue;
			DateTime.TryParse(theObject.ToString(), out returnValue);
			return (T)Convert.ChangeType( returnValue, typeof(T)); 
		}else{
			Debug.LogError ("Not Support Data Type : " + typeof(T).ToString ());
		}
		return (T)Convert.ChangeType( null, typeof(T));
	}
}
