namespace modEntities
{
    /// <summary>A journal entry: what a customer owes for one invoice.</summary>
    public class libro_diario
    {
        public decimal v_Importe { get; set; }
        public entidad Entidad { get; set; }
        public proceso Proceso { get; set; }
    }
}
