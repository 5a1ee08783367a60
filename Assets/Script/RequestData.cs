/// <summary>
/// Holds one request's id and the data string it carries, both empty by default.
/// </summary>
public class RequestData
{
    public string RequestID = string.Empty;
    public string AskingFor = string.Empty;
}
