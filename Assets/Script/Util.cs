/*
 * Provides static helpers: thin wrappers over Unity's Debug logging, and a parser that turns a
 * Graph list answer into RequestData objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

public class Util
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    // The entries of a Graph {"data":[...]} answer: id -> RequestID, the entry's data string -> AskingFor.
    public static List<RequestData> DeserializeRequests(string json)
    {
        List<RequestData> requests = new List<RequestData>();
        using (JsonDocument doc = JsonDocument.Parse(json))
        {
            // Throws if the root has no data property or that property is not an array. An empty
            // array gives an empty list.
            foreach (JsonElement entry in doc.RootElement.GetProperty("data").EnumerateArray())
            {
                RequestData request = new RequestData();
                JsonElement value;
                // A missing property leaves the field empty. A non-string value gives its raw JSON
                // text, so the number 2 becomes "2".
                if (entry.TryGetProperty("id", out value)) request.RequestID = value.ToString();
                if (entry.TryGetProperty("data", out value)) request.AskingFor = value.ToString();
                requests.Add(request);
            }
        }
        return requests;
    }
}
