/*
 * Pub-sub message for one side that maps protein keys to platen keys; the dictionary is null until
 * assigned and holds one platen key per protein key.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Contracts.TalvoNo.Messages
{
  [Serializable]
  public class UpdateProteinPlatenKeysMessage : MessageBase
  {
	public const string DefaultTopic = "UpdateProteinPlatenKeysMessage";

	public string Side { get; set; }

	public Dictionary<string, int> UpdatedProteinPlatenKeys { get; set; }

	public UpdateProteinPlatenKeysMessage()
	  : base("UpdateProteinPlatenKeysMessage")
	{
	}
  }
}
