/*
 * Holds the current business day as one persisted document.
 */
using System;

namespace ZaldeVio.Plugin.SmartRouting.Model
{
  public class BusinessDay
  {
    public DateTime CurrentBusinessDay { get; set; }
  }
}
