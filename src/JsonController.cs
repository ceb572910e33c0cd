/*
 * Static Newtonsoft.Json helpers that turn objects into JSON strings and parse them back into a
 * given type.
 */
using UnityEngine;
using Newtonsoft.Json;
public class JsonController
{
    public static string GetJSONFromObject(object val)
    {
        return JsonConvert.SerializeObject(val);
    }

    public static T GetValueFromJSON<T>(string json)
    {
        return JsonConvert.DeserializeObject<T>(json);
    }

}
