/*
 * An invoice, known only by its id, which detail lines carry.
 */
namespace modEntities
{
    public class factura
    {
        public int id { get; set; }
    }
}
