/*
 * Wraps an int trigger code whose three constants are separate bits; the implicit conversions let
 * those constants be passed wherever a ScheduleTrigger is expected.
 */
namespace ZaldeVio.Plugin.SmartRouting.Scheduling
{
  public struct ScheduleTrigger
  {
    public int Value { get; private set; }

    public const int DressHasStarted = 0b001;
    public const int ProductionHasStarted = 0b010;
    public const int FirstHighestCookingTimeProteinStarted = 0b100;

    public ScheduleTrigger(int value)
    {
      Value = value;
    }

    public static implicit operator int(ScheduleTrigger t)
    {
      return t.Value;
    }

    public static implicit operator ScheduleTrigger(int i)
    {
      return new ScheduleTrigger(i);
    }
  }
}
