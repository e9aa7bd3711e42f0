/*
 * A customer with its id, CUIT or DNI and bank accounts; the account list starts empty.
 */
using System.Collections.Generic;

namespace modEntities
{
    /// <summary>A customer and its bank accounts.</summary>
    public class entidad
    {
        public int id { get; set; }
        public string cuitOdni { get; set; }
        public List<entidad_cuenta> lstEntidadCuenta { get; set; } = new List<entidad_cuenta>();
    }
}
