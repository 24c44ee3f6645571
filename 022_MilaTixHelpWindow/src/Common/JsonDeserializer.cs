/*
 * Static helpers that turn JSON from a URL, a file or a string into T or List<T> with Json.NET.
 * The URL and string variants return default(T) when parsing fails, while both file variants let
 * every exception reach the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace MilaTix.HelpWindow.Common;

public class JsonDeserializer<T>
{
    public static T DeserializeJsonFromUrl(string url)
    {
        using (WebClient wc = new WebClient())
        {
            // Download errors happen outside the try, so they propagate; only a parse failure
            // becomes default(T). The bytes are decoded as UTF-8 whatever the server sends.
            byte[] bytes = wc.DownloadData(url);
            string json = Encoding.UTF8.GetString(bytes);

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                return default(T);
            }
        }
    }

    public static List<T> DeserializeJsonFromPathList(string path)
    {
        string json = File.ReadAllText(path);
        return JsonConvert.DeserializeObject<List<T>>(json);
    }

    public static T DeserializeJsonFromPath(string path)
    {
        string json = File.ReadAllText(path);
        return JsonConvert.DeserializeObject<T>(json);
    }

    public static T DeserializeJson(string json)
    {
        try
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
        catch
        {
            return default(T);
        }
    }
}
