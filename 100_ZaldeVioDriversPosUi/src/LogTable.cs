/*
 * Numeric log ids in a consecutive block, one per severity: debug, info, warning, error.
 */
namespace ZaldeVio.Drivers.Pos.Ui
{
    public static class LogTable
    {
        public const int Zaldevioguidefaultdebuglog = 84001;
        public const int Zaldevioguidefaultinfolog = 84002;
        public const int Zaldevioguidefaultwarninglog = 84003;
        public const int Zaldevioguidefaulterrorlog = 84004;
    }
}
