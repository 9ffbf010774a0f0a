// Stand-in for the Poco SDK's JSON-RPC helper (RPCParser): plain JSON-RPC 2.0 over Newtonsoft.Json, not the SDK.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class RPCParser
{
    public delegate object RpcMethod(List<object> param);

    private readonly Dictionary<string, RpcMethod> m_methods = new Dictionary<string, RpcMethod>();
    private int m_nextId;

    public void addRpcMethod(string method, RpcMethod func)
    {
        m_methods[method] = func;
    }

    public string HandleMessage(string strMessage)
    {
        JObject request;
        try
        {
            request = JObject.Parse(strMessage);
        }
        catch (Exception e)
        {
            return formatResponseError(null, Error(-32700, "Parse error"), e);
        }
        object id = ToPlain(request["id"]);
        string method = (string)request["method"];
        RpcMethod func;
        if (method == null || !m_methods.TryGetValue(method, out func) || func == null)
        {
            return formatResponseError(id, Error(-32601, "Method not found: " + method), null);
        }
        var param = new List<object>();
        JToken p = request["params"];
        if (p is JArray)
        {
            foreach (JToken item in p)
            {
                param.Add(ToPlain(item));
            }
        }
        else if (p != null && p.Type != JTokenType.Null)
        {
            param.Add(ToPlain(p));
        }
        try
        {
            return formatResponse(func(param), id);
        }
        catch (Exception e)
        {
            return formatResponseError(id, Error(-32000, e.Message), e);
        }
    }

    // A request with a new id; its params are parametersFormat when given, else parameters.
    public string formatRequest(string method, object parameters, List<object> parametersFormat = null)
    {
        var request = new Dictionary<string, object>
        {
            { "jsonrpc", "2.0" },
            { "method", method },
            { "params", (object)parametersFormat ?? parameters ?? new List<object>() },
            { "id", ++m_nextId },
        };
        return JsonConvert.SerializeObject(request);
    }

    public string formatResponse(object returnValue, object id)
    {
        var response = new Dictionary<string, object>
        {
            { "jsonrpc", "2.0" },
            { "id", id },
            { "result", returnValue },
        };
        return JsonConvert.SerializeObject(response);
    }

    public string formatResponseError(object id, IDictionary<string, object> errObj, Exception error)
    {
        var err = errObj != null ? new Dictionary<string, object>(errObj) : Error(-32000, error != null ? error.Message : "error");
        if (error != null && !err.ContainsKey("data"))
        {
            err["data"] = error.ToString();
        }
        var response = new Dictionary<string, object>
        {
            { "jsonrpc", "2.0" },
            { "id", id },
            { "error", err },
        };
        return JsonConvert.SerializeObject(response);
    }

    private static Dictionary<string, object> Error(int code, string message)
    {
        return new Dictionary<string, object> { { "code", code }, { "message", message } };
    }

    // JSON values as plain C# values: long/double/string/bool/null, List<object> and Dictionary<string, object>.
    private static object ToPlain(JToken token)
    {
        if (token == null)
        {
            return null;
        }
        switch (token.Type)
        {
            case JTokenType.Array:
                var list = new List<object>();
                foreach (JToken item in token)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            case JTokenType.Object:
                var dict = new Dictionary<string, object>();
                foreach (JProperty prop in ((JObject)token).Properties())
                {
                    dict[prop.Name] = ToPlain(prop.Value);
                }
                return dict;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
