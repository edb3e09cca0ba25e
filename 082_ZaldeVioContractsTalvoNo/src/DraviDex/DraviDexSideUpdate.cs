/*
 * Serializable request to enable or disable one named monitor side.
 */
using System;

namespace ZaldeVio.Contracts.TalvoNo.DraviDex
{
  [Serializable]
  public class DraviDexSideUpdate
  {
	public string Side { get; set; }

	public bool Enable { get; set; }
  }
}
