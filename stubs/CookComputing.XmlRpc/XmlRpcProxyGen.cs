// Stand-in for XML-RPC.NET (CookComputing.XmlRpcV2): XmlRpcProxyGen.Create<T> returns a proxy of an XML-RPC
// interface; each call is sent as a methodCall by HTTP POST to Url and the methodResponse is read back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Xml.Linq;

namespace CookComputing.XmlRpc
{
    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            return (T)new XmlRpcClientProxy(typeof(T)).GetTransparentProxy();
        }
    }

    internal class XmlRpcClientProxy : RealProxy
    {
        private string _url;
        private int _timeout = 100000;
        private bool _keepAlive = true;

        public XmlRpcClientProxy(Type type) : base(type) { }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            try
            {
                return new ReturnMessage(Call(call), null, 0, call.LogicalCallContext, call);
            }
            catch (Exception ex)
            {
                return new ReturnMessage(ex, call);
            }
        }

        private object Call(IMethodCallMessage call)
        {
            switch (call.MethodName)
            {
                case "get_Url": return _url;
                case "set_Url": _url = (string)call.Args[0]; return null;
                case "get_Timeout": return _timeout;
                case "set_Timeout": _timeout = (int)call.Args[0]; return null;
                case "get_KeepAlive": return _keepAlive;
                case "set_KeepAlive": _keepAlive = (bool)call.Args[0]; return null;
            }
            var method = (MethodInfo)call.MethodBase;
            var attribute = method.GetCustomAttribute<XmlRpcMethodAttribute>();
            var request = new XDocument(new XElement("methodCall",
                new XElement("methodName", attribute != null ? attribute.Method : method.Name),
                new XElement("params", call.Args.Select(a => new XElement("param", ToValue(a))))));

            var http = (HttpWebRequest)WebRequest.Create(_url);
            http.Method = "POST";
            http.ContentType = "text/xml";
            http.Timeout = _timeout;
            http.ReadWriteTimeout = _timeout;
            http.KeepAlive = _keepAlive;
            var body = Encoding.UTF8.GetBytes(request.Declaration + request.ToString(SaveOptions.DisableFormatting));
            http.ContentLength = body.Length;
            using (var stream = http.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            XElement response;
            using (var reply = http.GetResponse())
            using (var reader = new StreamReader(reply.GetResponseStream(), Encoding.UTF8))
            {
                response = XElement.Parse(reader.ReadToEnd());
            }

            var fault = response.Element("fault");
            if (fault != null)
            {
                var members = fault.Element("value").Element("struct").Elements("member")
                    .ToDictionary(m => (string)m.Element("name"), m => m.Element("value"));
                throw new XmlRpcFaultException((int)FromValue(members["faultCode"], typeof(int)), (string)FromValue(members["faultString"], typeof(string)));
            }
            var value = response.Element("params").Element("param").Element("value");
            return method.ReturnType == typeof(void) ? null : FromValue(value, method.ReturnType);
        }

        private static XElement ToValue(object arg)
        {
            object content;
            if (arg is int) content = new XElement("i4", ((int)arg).ToString(CultureInfo.InvariantCulture));
            else if (arg is bool) content = new XElement("boolean", (bool)arg ? "1" : "0");
            else if (arg is double) content = new XElement("double", ((double)arg).ToString("R", CultureInfo.InvariantCulture));
            else if (arg is byte[]) content = new XElement("base64", Convert.ToBase64String((byte[])arg));
            else if (arg is string) content = new XElement("string", arg);
            else throw new NotSupportedException("XML-RPC parameter type " + (arg == null ? "null" : arg.GetType().Name));
            return new XElement("value", content);
        }

        private static object FromValue(XElement value, Type type)
        {
            // A value without a type element is a string.
            var typed = value.Elements().FirstOrDefault();
            var text = typed != null ? typed.Value : value.Value;
            if (typed != null && typed.Name == "struct")
            {
                var members = typed.Elements("member").ToDictionary(m => (string)m.Element("name"), m => m.Element("value"));
                var result = Activator.CreateInstance(type);
                foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    XElement member;
                    if (members.TryGetValue(field.Name, out member))
                    {
                        field.SetValue(result, FromValue(member, field.FieldType));
                    }
                    else
                    {
                        var mapping = field.GetCustomAttribute<XmlRpcMissingMappingAttribute>();
                        if (mapping == null || mapping.Action == MappingAction.Error)
                        {
                            throw new InvalidDataException("Response struct has no member " + field.Name);
                        }
                    }
                }
                return result;
            }
            if (type == typeof(byte[])) return Convert.FromBase64String(text);
            if (type == typeof(int)) return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return text.Trim() == "1";
            if (type == typeof(double)) return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
            if (type == typeof(string)) return text;
            throw new NotSupportedException("XML-RPC response type " + type.Name);
        }
    }
}
