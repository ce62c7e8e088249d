/*
 * Parses server JSON into the given class with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace EduClientEx
{
    public class JsonHelper
    {
        //服务器应答JSON转为对象, 多出的字段忽略
        public static T DeserializeJsonToObject<T>(string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
