/*
 * Value type pairing a numeric ID with a string value, copied on assignment.
 */
using System;

namespace JaltaNex.Action
{
    public struct ParameterInfo
    {
        public int ID;
        public string Value;

        public ParameterInfo(int id, string value)
        {
            ID = id;
            Value = value;
        }
    }
}
