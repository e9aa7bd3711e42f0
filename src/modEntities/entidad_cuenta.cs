namespace modEntities
{
    /// <summary>A customer's bank account, known by its 22-digit CBU.</summary>
    public class entidad_cuenta
    {
        public string cbu { get; set; }

        /// <summary>"CUENTA CORRIENTE", or another type such as "CAJA DE AHORRO".</summary>
        public string tipo { get; set; }

        /// <summary>Digits 1 to 3 of the CBU: the bank.</summary>
        public string v_cbuBanco
        {
            get { return cbu.Substring(0, 3); }
        }

        /// <summary>Digits 4 to 7 of the CBU: the branch.</summary>
        public string v_cbuSucursal
        {
            get { return cbu.Substring(3, 4); }
        }

        /// <summary>Digits 11 to 21 of the CBU: the account number.</summary>
        public string v_cbuCuentaNro
        {
            get { return cbu.Substring(10, 11); }
        }
    }
}
