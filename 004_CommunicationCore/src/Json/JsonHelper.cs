/*
 * Serializes objects to JSON with Newtonsoft.Json using a fixed date-time format, and deserializes
 * JSON into a given type. The converter array is created lazily once and reused by every ToJson
 * call.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.CompilerServices;


namespace Communication.Core.Json
{
    public static class JsonHelper
    {

        private const string dataFormat= "yyyy/MM/dd HH:mm:ss";

        private static JsonConverter[] converter;

        private static JsonConverter[] Converter
        {

            [MethodImpl(MethodImplOptions.NoInlining)]

            get
            {

                // The converter is built on first use and cached in the static field for later
                // calls.
                if (converter == null)
                {

                    var c = new IsoDateTimeConverter();

                    c.DateTimeFormat = dataFormat;

                    converter = new JsonConverter[] { c };

                }

                return converter;

            }
        }


         
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ToJson(object obj) {

            // A null object gives an empty string, not the JSON literal "null".
            if (obj == null)
            {
                return string.Empty;
            }


            return JsonConvert.SerializeObject(obj, Converter);

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetObject<T>(string json)
        {
            // No converters are passed here, so the custom date format plays no part in reading
            // JSON.
            return JsonConvert.DeserializeObject<T>(json);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetObject(string json,Type type) {

            return JsonConvert.DeserializeObject(json, type);
        }
        
        
    }
}
