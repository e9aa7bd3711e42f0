namespace modEntities
{
    /// <summary>The process that gave rise to a journal entry.</summary>
    public class proceso
    {
        public factura Factura { get; set; }
    }
}
