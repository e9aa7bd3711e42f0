namespace modEntities
{
    /// <summary>The company that sends the files to the banks.</summary>
    public class empresa
    {
        public string cuit { get; set; }
    }
}
