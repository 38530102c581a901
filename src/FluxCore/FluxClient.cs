namespace FluxCore
{
    /// <summary>The signed-in player as the Flux client knows them; appuid is empty until sign-in.</summary>
    public class FluxClient
    {
        public string appuid = string.Empty;
    }
}
