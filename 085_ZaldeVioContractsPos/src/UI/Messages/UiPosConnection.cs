/*
 * Reports whether one POS is connected, under the "PosState" sub-topic. Unlike the other messages,
 * it takes its payload through the constructor.
 */
using System;

namespace ZaldeVio.Contracts.Pos.UI.Messages
{
    public class UiPosConnection : UiMessageBase
    {
        public const String SubTopic = "PosState";

        public bool Connected { get; set; }

        public UiPosConnection(string nodeName, int posId, bool connected) : base(SubTopic, nodeName, posId)
        {
            Connected = connected;
        }
    }
}
