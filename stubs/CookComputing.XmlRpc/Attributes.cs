// Stand-in for XML-RPC.NET (CookComputing.XmlRpcV2): the attributes and proxy interface its callers use.
using System;

namespace CookComputing.XmlRpc
{
    public enum MappingAction { Ignore, Error }

    /// <summary>Names the XML-RPC method an interface method calls.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute(string method) { Method = method; }
        public string Method { get; }
    }

    /// <summary>What to do when a response struct lacks the member of a field (Error by default).</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Struct | AttributeTargets.Class)]
    public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute(MappingAction action) { Action = action; }
        public MappingAction Action { get; }
    }

    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        int Timeout { get; set; }
        bool KeepAlive { get; set; }
    }

    /// <summary>A fault response of the server.</summary>
    public class XmlRpcFaultException : ApplicationException
    {
        public XmlRpcFaultException(int faultCode, string faultString) : base(faultString) { FaultCode = faultCode; }
        public int FaultCode { get; }
    }
}
