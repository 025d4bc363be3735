namespace PushServer
{
    /// <summary>
    /// Servidor push dos equipamentos ADMS; o driver ZKTeco apenas o repassa à classe base.
    /// </summary>
    public class PushServer
    {
    }
}
