namespace ZaldeVio.Plugin.SmartRouting.LanrarelHandlers
{
    // One contract per grill command, so that each handler is imported on its own.
    public interface ILanrarelStartCommand : ILanrarelCommand { }

    public interface ILanrarelStopCommand : ILanrarelCommand { }

    public interface ILanrarelServeCommand : ILanrarelCommand { }

    public interface ILanrarelResetCommand : ILanrarelCommand { }
}
