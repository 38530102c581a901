/// <summary>Action ids the Flux client logs on its own screens.</summary>
public static class FluxLogReason
{
    public const int COMPLETE_OUT_OF_DATE_VERSION_UPDATE = 200410;
}
