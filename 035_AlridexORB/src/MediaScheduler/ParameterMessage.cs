namespace Alridex.ORB.MediaScheduler
{
    /// <summary>
    /// One named setting of a schedule or a column, already checked against its default.
    /// </summary>
    public class ParameterMessage
    {
        public ParameterMessage(string parameterName, string parameterValue)
        {
            ParameterName = parameterName;
            ParameterValue = parameterValue;
        }

        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
    }
}
